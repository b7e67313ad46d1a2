// Stands in for the Unity engine: objects, components, behaviours, the frame loop, coroutines,
// time, input and scene loading, as far as the scripts of src/ and the host (example/) use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>
  /// The host's side: the scene's objects, the registered scenes and the frame loop.
  /// </summary>
  public static class Engine
  {
    public static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
    private static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();
    internal static int pendingScene = -1;

    public static void RegisterScene(int index, Action build)
    {
      scenes[index] = build;
    }

    /// <summary>
    /// Every object goes and the scene registered under index is built anew.
    /// </summary>
    public static void Load(int index)
    {
      Clear();
      scenes[index]();
    }

    public static void Clear()
    {
      objects.Clear();
      coroutines.Clear();
      destroyed.Clear();
      Physics.contacts.Clear();
      pendingScene = -1;
    }

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
    {
      Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
      coroutines.Add(coroutine);
      Resume(coroutine);
      return coroutine;
    }

    private static void Resume(Coroutine coroutine)
    {
      if (coroutine.routine.MoveNext())
      {
        coroutine.wait = (coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0;
      }
      else
      {
        coroutines.Remove(coroutine);
      }
    }

    internal static IEnumerable<T> Active<T>() where T : Behaviour
    {
      return objects.ToArray().Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>().ToArray());
    }

    /// <summary>
    /// Runs one frame as the engine does: Awake, Start, physics, Update, the engine's own
    /// components, coroutines, then destruction and a pending scene load.
    /// </summary>
    public static void Frame(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      // Coroutines started during this frame begin to wait from the next one.
      Coroutine[] waiting = coroutines.ToArray();
      foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.awoken))
      {
        behaviour.awoken = true;
        behaviour.Send("Awake");
      }
      foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
      {
        behaviour.started = true;
        behaviour.Send("Start");
      }
      Physics.Step();
      foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.enabled))
      {
        behaviour.Send("Update");
      }
      foreach (Behaviour behaviour in Active<Behaviour>().Where(b => b.enabled))
      {
        behaviour.Advance();
      }
      foreach (Coroutine coroutine in waiting.Where(coroutines.Contains))
      {
        if (!objects.Contains(coroutine.owner.gameObject))
        {
          coroutines.Remove(coroutine);
        }
        else if ((coroutine.wait -= deltaTime) <= 0)
        {
          Resume(coroutine);
        }
      }
      objects.RemoveAll(destroyed.Contains);
      destroyed.Clear();
      Input.down.Clear();
      if (pendingScene >= 0)
      {
        Load(pendingScene);
      }
    }
  }

  public class Object
  {
    public string name;

    public static void Destroy(Object obj)
    {
      Engine.destroyed.Add(obj as GameObject);
    }

    public static T[] FindObjectsOfType<T>() where T : Behaviour
    {
      return Engine.Active<T>().ToArray();
    }
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
      this.name = name;
      transform = AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
      activeSelf = value;
    }

    public T AddComponent<T>() where T : Component, new()
    {
      T component = new T { gameObject = this };
      components.Add(component);
      return component;
    }

    public T GetComponent<T>()
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
      return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public string tag
    {
      get { return gameObject.tag; }
    }

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;

    /// <summary>
    /// The engine's own work for this component once a frame, after Update.
    /// </summary>
    internal virtual void Advance()
    {
    }
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool awoken;
    internal bool started;

    public static void print(object message)
    {
      Console.Error.WriteLine(message);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
      return Engine.Start(this, routine);
    }

    /// <summary>
    /// Calls the named method, public or private, as the engine sends its messages; a method
    /// without parameters is called without the argument.
    /// </summary>
    internal void Send(string message, params object[] args)
    {
      MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
    }
  }

  public class Transform : Component
  {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 forward
    {
      get { return rotation * Vector3.forward; }
      set
      {
        if (value.magnitude > 1e-5f)
        {
          rotation = Quaternion.LookRotation(value);
        }
      }
    }

    public void Translate(Vector3 translation)
    {
      position = position + rotation * translation;
    }

    public void LookAt(Transform target)
    {
      forward = target.position - position;
    }
  }

  public class Coroutine
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float wait;
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public static class Time
  {
    public static float deltaTime;
  }

  public enum KeyCode
  {
    K = 107,
    LeftShift = 304
  }

  /// <summary>
  /// The host sets the axes and the keys held; a key reads as down only in the frame after it was
  /// pressed.
  /// </summary>
  public static class Input
  {
    private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

    public static void SetAxis(string axisName, float value)
    {
      axes[axisName] = value;
    }

    public static void SetKey(KeyCode key, bool pressed)
    {
      if (pressed && held.Add(key))
      {
        down.Add(key);
      }
      if (!pressed)
      {
        held.Remove(key);
      }
    }

    public static float GetAxis(string axisName)
    {
      return axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static bool GetKey(KeyCode key)
    {
      return held.Contains(key);
    }

    public static bool GetKeyDown(KeyCode key)
    {
      return down.Contains(key);
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    /// <summary>
    /// The scene is loaded at the end of the frame.
    /// </summary>
    public static void LoadScene(int sceneBuildIndex)
    {
      Engine.pendingScene = sceneBuildIndex;
    }
  }
}
