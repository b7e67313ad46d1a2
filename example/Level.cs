/*
 * Builds the level's objects in code for the engine to run. Make creates a named, tagged
 * GameObject, which its constructor adds to Engine.objects, and Box gives it an axis-aligned box
 * collider. The part builders wire each script's components and fields, and they give every
 * Animator a controller callback. That callback runs once a frame after all Updates, and it sets
 * the state, transition flag or curves the scripts read. Each builder sets its fields right after
 * AddComponent. That is in time, because Awake and Start run only at the next Engine.Frame. Build
 * places one of each part and is what Engine.Load calls for scene 0.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Scene 0 built in code, as the editor would have saved it, with the least of what the missing
/// animator controllers do: the player's states and root motion, the guard's Shot curve and the
/// doors' transitions.
/// </summary>
public static class Level
{
  /// <summary>
  /// The tag defaults to "Untagged", the same value GameObject starts with. Tags.player and
  /// Tags.enemy are what FindGameObjectWithTag looks up.
  /// </summary>
  public static GameObject Make(string name, Vector3 position, string tag = "Untagged")
  {
    GameObject gameObject = new GameObject(name) { tag = tag };
    gameObject.transform.position = position;
    return gameObject;
  }

  /// <summary>
  /// Size is the full width, so the box reaches half of it each way from the object's position.
  /// Boxes default to triggers, which only feed trigger messages; Physics.Raycast sees only solid
  /// ones (isTrigger false).
  /// </summary>
  public static BoxCollider Box(GameObject gameObject, Vector3 size, bool isTrigger = true)
  {
    BoxCollider box = gameObject.AddComponent<BoxCollider>();
    box.size = size;
    box.isTrigger = isTrigger;
    return box;
  }

  public static GameObject Player(Vector3 position)
  {
    GameObject player = Make("Player", position, Tags.player);
    player.AddComponent<CapsuleCollider>();
    player.AddComponent<AudioSource>();
    // For example, at Speed 5.5 with IsSneak and IsDead false the state is "WalkAndRun", and each
    // 1/60 s frame moves the player about 0.092 along forward. IsDead forces the speed to 0 and
    // the state to "Dying" whatever Speed holds. A Speed of 0.1 or less reads as "Idle", even
    // while sneaking.
    player.AddComponent<Animator>().controller = animator =>
    {
      // WalkAndRun while moving upright; the root motion carries the player forward at Speed.
      float speed = animator.GetBool("IsDead") ? 0 : animator.GetFloat("Speed");
      animator.state = animator.GetBool("IsDead") ? "Dying" : speed <= 0.1f ? "Idle" : animator.GetBool("IsSneak") ? "Sneak" : "WalkAndRun";
      animator.transform.position += animator.transform.forward * speed * Time.deltaTime;
    };
    player.AddComponent<PlayerController>();
    player.AddComponent<PlayerHealth>();
    return player;
  }

  public static GameObject Managers()
  {
    GameObject managers = Make("GameManager", Vector3.zero);
    managers.AddComponent<AudioSource>();
    managers.AddComponent<GameManager>();
    // The managers' own AudioSource is added before any other, so GetComponent<AudioSource> on
    // this object finds it. The sirens' sources sit on separate objects.
    managers.AddComponent<AudioManager>().alerms = new[]
    {
      Make("Siren", new Vector3(-5, 3, 20)).AddComponent<AudioSource>(),
      Make("Siren", new Vector3(5, 3, 30)).AddComponent<AudioSource>()
    };
    managers.AddComponent<LightManager>().light = Make("AlermLight", new Vector3(0, 5, 25)).AddComponent<Light>();
    return managers;
  }

  public static DoorController Door(Vector3 position, bool needKey)
  {
    GameObject door = Make(needKey ? "KeyDoor" : "Door", position);
    Box(door, new Vector3(4, 2, 4));
    door.AddComponent<AudioSource>();
    // Each call captures its own wasOpen and transition, so every door times its slide alone.
    bool wasOpen = false;
    float transition = 0;
    door.AddComponent<Animator>().controller = animator =>
    {
      // The doors slide for half a second after IsOpen changes.
      transition = wasOpen != animator.GetBool("IsOpen") ? 0.5f : transition - Time.deltaTime;
      wasOpen = animator.GetBool("IsOpen");
      animator.inTransition = transition > 0;
    };
    DoorController controller = door.AddComponent<DoorController>();
    controller.needKey = needKey;
    // This is the door's second AudioSource. GetComponent<AudioSource> returns the one added
    // earlier, so the denied sound is reached only through audioDenied.
    controller.audioDenied = door.AddComponent<AudioSource>();
    return controller;
  }

  public static LaserController Laser(Vector3 position)
  {
    GameObject laser = Make("Laser", position);
    laser.AddComponent<MeshRenderer>();
    // The beam is 0.2 deep in z. A player capsule (half-depth 0.5) touches it only when the z gap
    // is under 0.6.
    Box(laser, new Vector3(4, 2, 0.2f));
    return laser.AddComponent<LaserController>();
  }

  public static SwitchController Switch(Vector3 position, GameObject laser)
  {
    GameObject button = Make("LaserSwitch", position);
    Box(button, new Vector3(2, 2, 2));
    button.AddComponent<AudioSource>();
    SwitchController controller = button.AddComponent<SwitchController>();
    controller.laser = laser;
    controller.renderer = button.AddComponent<MeshRenderer>();
    // The switch's renderer starts with a null material, and mat is a separate new Material.
    controller.mat = new Material { name = "SwitchOff" };
    return controller;
  }

  /// <summary>
  /// AddComponent needs the new() constraint. Every such trigger is 3 × 2 × 3, so a player capsule
  /// overlaps it when within 2 in x and z and within 2 in y.
  /// </summary>
  public static T Trigger<T>(string name, Vector3 position) where T : MonoBehaviour, new()
  {
    GameObject gameObject = Make(name, position);
    Box(gameObject, new Vector3(3, 2, 3));
    gameObject.AddComponent<AudioSource>();
    return gameObject.AddComponent<T>();
  }

  public static GameObject Guard(Vector3 position)
  {
    GameObject guard = Make("Guard", position, Tags.enemy);
    guard.AddComponent<CapsuleCollider>();
    // Physics treats this sphere as a cube reaching 5 each way, so it overlaps far more than the
    // capsule does.
    SphereCollider senses = guard.AddComponent<SphereCollider>();
    senses.radius = 5;
    senses.isTrigger = true;
    guard.AddComponent<NavMeshAgent>();
    float aim = 0;
    guard.AddComponent<Animator>().controller = animator =>
    {
      // While the guard aims, the Shot curve rises above 0.5 once a second.
      aim = animator.GetBool("IsInVision") ? aim + Time.deltaTime : 0;
      animator.SetFloat("Shot", aim % 1);
    };
    guard.AddComponent<EnemyStatus>();
    // The patrol is a square with sides of 6 from the guard's start, corners in this order. Each
    // waypoint object holds only its Transform.
    guard.AddComponent<EnemyController>().paths = new[]
    {
      Make("Waypoint", position).transform,
      Make("Waypoint", position + new Vector3(6, 0, 0)).transform,
      Make("Waypoint", position + new Vector3(6, 0, 6)).transform,
      Make("Waypoint", position + new Vector3(0, 0, 6)).transform
    };
    guard.AddComponent<EnemyMoveAnimator>();
    return guard;
  }

  public static LiftDoorController Lift(Vector3 position)
  {
    LiftDoorController lift = Trigger<LiftDoorController>("Lift", position);
    // The lift's own doors sit 0.5 either side of centre, and the outer doors 1.5 either side. All
    // four are 1.5 toward −z, outside the 3 × 3 trigger, which reaches 1.5.
    lift.leftLiftDoor = Make("LeftLiftDoor", position + new Vector3(-0.5f, 0, -1.5f)).transform;
    lift.rightLiftDoor = Make("RightLiftDoor", position + new Vector3(0.5f, 0, -1.5f)).transform;
    lift.leftOutDoor = Make("LeftOutDoor", position + new Vector3(-1.5f, 0, -1.5f)).transform;
    lift.rightOutDoor = Make("RightOutDoor", position + new Vector3(1.5f, 0, -1.5f)).transform;
    return lift;
  }

  /// <summary>
  /// Scene 0: a corridor along z from the player to the lift; the switch stands to the right of the
  /// laser, the CCTV to the left, the guard patrols a square off to the right.
  /// </summary>
  public static void Build()
  {
    // Objects join Engine.objects in this order, which is the order their Updates run each frame.
    // Only this player carries the player tag.
    Player(Vector3.zero);
    Make("Main Camera", new Vector3(0, 6, -6)).AddComponent<CamController>();
    Managers();
    Door(new Vector3(0, 0, 6), false);
    Trigger<KeyController>("Key", new Vector3(0, 0, 11));
    Door(new Vector3(0, 0, 16), true);
    Switch(new Vector3(3, 0, 20), Laser(new Vector3(0, 0, 23)).gameObject);
    Trigger<CCTVAlerm>("CCTV", new Vector3(-4, 0, 28));
    Trigger<AlermController>("Siren", new Vector3(0, 3, 32));
    Guard(new Vector3(12, 0, 28));
    Lift(new Vector3(0, 0, 40));
  }
}
