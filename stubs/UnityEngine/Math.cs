// Stands in for the Unity engine: vectors, rotations and the math helpers that the scripts of src/
// call, with the engine's conventions (left-handed, y up, z forward, angles of Vector3 in degrees).
using System;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 zero
    {
      get { return new Vector3(0, 0, 0); }
    }

    public static Vector3 up
    {
      get { return new Vector3(0, 1, 0); }
    }

    public static Vector3 forward
    {
      get { return new Vector3(0, 0, 1); }
    }

    /// <summary>
    /// Any index other than 0 or 1 gives z here, and the indexer has no setter. Unity throws
    /// IndexOutOfRangeException outside 0 to 2 and lets components be set.
    /// </summary>
    public float this[int index]
    {
      get { return index == 0 ? x : index == 1 ? y : z; }
    }

    public float magnitude
    {
      get { return (float)Math.Sqrt(Dot(this, this)); }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 a, float d)
    {
      return new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>
    /// Equal when nearer than 1e-5, as in the engine.
    /// </summary>
    public static bool operator ==(Vector3 a, Vector3 b)
    {
      return (a - b).magnitude < 1e-5f;
    }

    public static bool operator !=(Vector3 a, Vector3 b)
    {
      return !(a == b);
    }

    /// <summary>
    /// Equals here uses the approximate ==, so vectors under 1e-5 apart are equal yet may hash
    /// differently. Unity's Equals compares the three components exactly.
    /// </summary>
    public override bool Equals(object other)
    {
      return other is Vector3 v && this == v;
    }

    public override int GetHashCode()
    {
      return HashCode.Combine(x, y, z);
    }

    public override string ToString()
    {
      return $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static float Dot(Vector3 a, Vector3 b)
    {
      return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public static Vector3 Cross(Vector3 a, Vector3 b)
    {
      return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
      return a + (b - a) * Mathf.Clamp01(t);
    }

    public static float Angle(Vector3 from, Vector3 to)
    {
      float lengths = from.magnitude * to.magnitude;
      return lengths < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(from, to) / lengths, -1, 1)) * 180 / Math.PI);
    }

    public static Vector3 Project(Vector3 vector, Vector3 onNormal)
    {
      float square = Dot(onNormal, onNormal);
      return square < 1e-15f ? zero : onNormal * (Dot(vector, onNormal) / square);
    }

    /// <summary>
    /// Turns current toward target by at most maxRadiansDelta and changes its length by at most
    /// maxMagnitudeDelta; a zero vector has no direction, so only its length moves.
    /// </summary>
    public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
    {
      float from = current.magnitude;
      float to = target.magnitude;
      float length = from + Math.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
      if (from < 1e-5f || to < 1e-5f)
      {
        return from < 1e-5f ? target * (to < 1e-5f ? 0 : length / to) : current * (length / from);
      }
      Vector3 a = current * (1 / from);
      Vector3 b = target * (1 / to);
      float angle = Angle(a, b) * Mathf.Deg2Rad;
      if (angle <= maxRadiansDelta)
      {
        return b * length;
      }
      Vector3 side = b - a * Dot(a, b);
      if (side.magnitude < 1e-5f)
      {
        side = Cross(up, a).magnitude < 1e-5f ? new Vector3(1, 0, 0) : Cross(up, a);
      }
      side = side * (1 / side.magnitude);
      return (a * (float)Math.Cos(maxRadiansDelta) + side * (float)Math.Sin(maxRadiansDelta)) * length;
    }
  }

  public struct Quaternion
  {
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
      this.x = x;
      this.y = y;
      this.z = z;
      this.w = w;
    }

    internal static Quaternion identity
    {
      get { return new Quaternion(0, 0, 0, 1); }
    }

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
      Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
      Vector3 turn = Vector3.Cross(axis, point);
      return point + turn * (2 * rotation.w) + Vector3.Cross(axis, turn) * 2;
    }

    /// <summary>
    /// A yaw about y, then a pitch about x; the roll stays level.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward)
    {
      double yaw = Math.Atan2(forward.x, forward.z) / 2;
      double pitch = Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
      return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
        (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
      t = Mathf.Clamp01(t);
      float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
      Quaternion q = new Quaternion(a.x + (b.x * sign - a.x) * t, a.y + (b.y * sign - a.y) * t,
        a.z + (b.z * sign - a.z) * t, a.w + (b.w * sign - a.w) * t);
      float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }
  }

  public static class Mathf
  {
    public const float Deg2Rad = (float)(Math.PI / 180);

    public static float Abs(float f)
    {
      return Math.Abs(f);
    }

    internal static float Clamp01(float value)
    {
      return Math.Clamp(value, 0, 1);
    }

    public static float Lerp(float a, float b, float t)
    {
      return a + (b - a) * Clamp01(t);
    }

    public static float PingPong(float t, float length)
    {
      float repeat = t - (float)Math.Floor(t / (length * 2)) * length * 2;
      return length - Math.Abs(repeat - length);
    }
  }

  public class RangeAttribute : Attribute
  {
    /// <summary>
    /// The bounds are discarded here. Unity's RangeAttribute keeps them in its min and max fields.
    /// </summary>
    public RangeAttribute(float min, float max)
    {
    }
  }
}
