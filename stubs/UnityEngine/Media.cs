// Stands in for the Unity engine: sound, light, renderers and the animator. No sound is heard and
// nothing is drawn; the animator's controller asset is the host's callback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  /// <summary>
  /// Plays a blank clip of clipLength seconds, then stops by itself.
  /// </summary>
  public class AudioSource : Behaviour
  {
    public float clipLength = 1.0f;
    private float time;

    public bool isPlaying { get; private set; }

    public void Play()
    {
      isPlaying = true;
      time = 0;
    }

    public void Stop()
    {
      isPlaying = false;
    }

    internal override void Advance()
    {
      time += Time.deltaTime;
      isPlaying = isPlaying && time < clipLength;
    }
  }

  public class Light : Behaviour
  {
    public float intensity = 1.0f;
  }

  public class Material : Object
  {
  }

  public class MeshRenderer : Behaviour
  {
    public Material material;
  }

  public struct AnimatorStateInfo
  {
    internal string name;

    public bool IsName(string name)
    {
      return this.name == name;
    }
  }

  /// <summary>
  /// Holds the parameters; controller, set by the host, does the controller asset's part once a
  /// frame: it sets state and inTransition, curves such as Shot, and moves the object.
  /// </summary>
  public class Animator : Behaviour
  {
    public Action<Animator> controller;
    public string state = "";
    public bool inTransition;
    private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

    public void SetBool(string name, bool value)
    {
      parameters[name] = value ? 1 : 0;
    }

    public bool GetBool(string name)
    {
      return GetFloat(name) != 0;
    }

    public void SetFloat(string name, float value)
    {
      parameters[name] = value;
    }

    /// <summary>
    /// Moves the parameter toward value, closing the gap over about dampTime seconds.
    /// </summary>
    public void SetFloat(string name, float value, float dampTime, float deltaTime)
    {
      SetFloat(name, Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime));
    }

    public float GetFloat(string name)
    {
      return parameters.TryGetValue(name, out float value) ? value : 0;
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
      return new AnimatorStateInfo { name = state };
    }

    public bool IsInTransition(int layerIndex)
    {
      return inTransition;
    }

    internal override void Advance()
    {
      controller?.Invoke(this);
    }
  }
}
