// Stands in for the Unity engine's physics: every collider is a box aligned to the axes and
// centred on its object; the step sends trigger messages and Raycast finds the nearest solid box.
// Nothing falls, pushes or collides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public abstract class Collider : Behaviour
  {
    public bool isTrigger;

    internal abstract Vector3 extents { get; }

    internal bool Overlaps(Collider other)
    {
      Vector3 gap = transform.position - other.transform.position;
      Vector3 reach = extents + other.extents;
      return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
    }
  }

  public class BoxCollider : Collider
  {
    public Vector3 size = new Vector3(1, 1, 1);

    internal override Vector3 extents
    {
      get { return size * 0.5f; }
    }
  }

  public class SphereCollider : Collider
  {
    public float radius = 0.5f;

    internal override Vector3 extents
    {
      get { return new Vector3(radius, radius, radius); }
    }
  }

  public class CapsuleCollider : Collider
  {
    public float radius = 0.5f;
    public float height = 2.0f;

    internal override Vector3 extents
    {
      get { return new Vector3(radius, height / 2, radius); }
    }
  }

  public struct RaycastHit
  {
    public Collider collider;
  }

  public static class Physics
  {
    internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

    private static Collider[] Colliders()
    {
      return Engine.objects.Where(o => o.activeSelf)
        .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
    }

    private static void Send(Collider to, string message, Collider other)
    {
      foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
      {
        behaviour.Send(message, other);
      }
    }

    private static void Send(string message, (Collider, Collider) pair)
    {
      Send(pair.Item1, message, pair.Item2);
      Send(pair.Item2, message, pair.Item1);
    }

    /// <summary>
    /// OnTriggerEnter for pairs that begin to overlap, OnTriggerStay for all that overlap and
    /// OnTriggerExit for those that no longer do; at least one of each pair is a trigger.
    /// </summary>
    internal static void Step()
    {
      Collider[] all = Colliders();
      List<(Collider, Collider)> now = new List<(Collider, Collider)>();
      for (int i = 0; i < all.Length; i++)
      {
        for (int j = i + 1; j < all.Length; j++)
        {
          if (all[i].gameObject != all[j].gameObject && (all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]))
          {
            now.Add((all[i], all[j]));
          }
        }
      }
      foreach ((Collider, Collider) pair in now.Where(p => !contacts.Contains(p)))
      {
        Send("OnTriggerEnter", pair);
      }
      foreach ((Collider, Collider) pair in now)
      {
        Send("OnTriggerStay", pair);
      }
      foreach ((Collider, Collider) pair in contacts.Except(now).ToArray())
      {
        Send("OnTriggerExit", pair);
      }
      contacts.Clear();
      contacts.UnionWith(now);
    }

    /// <summary>
    /// The nearest solid collider that the ray enters; colliders that hold the origin are passed
    /// over.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
      hitInfo = new RaycastHit();
      float nearest = float.PositiveInfinity;
      foreach (Collider collider in Colliders().Where(c => !c.isTrigger))
      {
        float enter = float.NegativeInfinity;
        float leave = float.PositiveInfinity;
        for (int axis = 0; axis < 3; axis++)
        {
          float low = (collider.transform.position[axis] - collider.extents[axis] - origin[axis]) / direction[axis];
          float high = (collider.transform.position[axis] + collider.extents[axis] - origin[axis]) / direction[axis];
          enter = Math.Max(enter, Math.Min(low, high));
          leave = Math.Min(leave, Math.Max(low, high));
        }
        if (enter > 0 && enter <= leave && enter < nearest)
        {
          nearest = enter;
          hitInfo.collider = collider;
        }
      }
      return hitInfo.collider != null;
    }
  }
}
