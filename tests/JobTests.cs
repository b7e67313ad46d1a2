/*
 * Tests each job with the level's builders and Engine.Frame at 1/60 s, checking positions, flags,
 * sounds and reloads after set times. Engine, Input and the scripts' instances are static, so test
 * parallelisation is turned off. The constructor empties the engine and releases every input
 * before each test. Run turns seconds into frames, and Near compares vectors within a tolerance.
 * ReloadsAfter checks that the player object is replaced within 0.1 s either side of the given
 * time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md: each builds what its scripts look up with the scene's own
/// builders (example/Level.cs) and runs frames through the engine stand-in's loop.
/// </summary>
public class JobTests
{
  public JobTests()
  {
    // Clear empties the objects, coroutines, contacts and pending load, but not Input. Input is
    // reset by hand below.
    Engine.Clear();
    // Scene 0 is registered so a script's SceneManager.LoadScene(0) can rebuild the whole level.
    // ReloadsAfter relies on that.
    Engine.RegisterScene(0, Level.Build);
    Input.SetAxis("Horizontal", 0);
    Input.SetAxis("Vertical", 0);
    Input.SetKey(KeyCode.LeftShift, false);
    Input.SetKey(KeyCode.K, false);
  }

  private static void Run(float seconds)
  {
    // The count is rounded, not truncated. Run(0.1f) is 6 frames, Run(2.1f) is 126 and Run(1 /
    // 60f) is one.
    for (int i = 0; i < Math.Round(seconds * 60); i++)
    {
      Engine.Frame(1 / 60f);
    }
  }

  private static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
  {
    Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");
  }

  private static void ReloadsAfter(GameObject player, float seconds)
  {
    // For 4 s this runs 234 frames and checks the old player is still tagged, then 12 more frames
    // after which a new one must be. The load happens at the end of the frame that asked for it.
    Run(seconds - 0.1f);
    Assert.Same(player, GameObject.FindGameObjectWithTag(Tags.player));
    Run(0.2f);
    Assert.NotSame(player, GameObject.FindGameObjectWithTag(Tags.player));
  }

  private static GameObject Wall(Vector3 position, Vector3 size)
  {
    GameObject wall = Level.Make("Wall", position);
    // The wall is solid, unlike the builders' trigger boxes, so Raycast stops at it.
    Level.Box(wall, size, false);
    return wall;
  }

  [Fact]
  public void PlayerEasesSpeedTurnsSneaksAndSteps()
  {
    GameObject player = Level.Player(Vector3.zero);
    Animator animator = player.GetComponent<Animator>();
    Input.SetAxis("Horizontal", 1);
    Run(1 / 60f);
    // 5.5 / 6 equals Mathf.Lerp(0, 5.5, 1/6), a sixth of the way to 5.5 after one frame. The
    // forward x of sin(1/6) is a turn of 1/6 radian toward +x.
    Assert.Equal(5.5f / 6, animator.GetFloat("Speed"), 3);
    Assert.Equal(Math.Sin(1 / 6.0), player.transform.forward.x, 3);
    Run(1);
    Assert.Equal(5.5f, animator.GetFloat("Speed"), 2);
    Near(new Vector3(1, 0, 0), player.transform.forward);
    Assert.True(player.GetComponent<AudioSource>().isPlaying);
    Input.SetAxis("Horizontal", 0);
    Input.SetKey(KeyCode.LeftShift, true);
    // With no axis held but shift down, Speed falls to 0 and IsSneak is set. The facing stays +x.
    Run(1);
    Assert.Equal(0, animator.GetFloat("Speed"), 2);
    Near(new Vector3(1, 0, 0), player.transform.forward);
    Assert.True(animator.GetBool("IsSneak"));
  }

  [Fact]
  public void CameraKeepsItsOffsetAndRisesOverAWall()
  {
    GameObject player = Level.Player(Vector3.zero);
    Transform camera = Level.Make("Main Camera", new Vector3(0, 0, -6)).transform;
    camera.gameObject.AddComponent<CamController>();
    Run(1 / 60f);
    player.transform.position = new Vector3(2, 0, 0);
    Run(3);
    Near(new Vector3(2, 0, -6), camera.position);
    Near(new Vector3(0, 0, 1), camera.forward);
    // The wall at z −3 stands between camera and player. The camera settles at (2, 3, −3), whose
    // direction to (2, 0, 0) is (0, −3, 3), hence the expected 45° downward forward.
    Wall(new Vector3(2, 0, -3), new Vector3(4, 2.4f, 0.5f));
    Run(3);
    Near(new Vector3(2, 3, -3), camera.position);
    Near(new Vector3(0, -0.707f, 0.707f), camera.forward);
  }

  [Fact]
  public void DoorsOpenForThePlayerAndAGuardsCapsuleAndAskForTheKey()
  {
    Animator door = Level.Door(new Vector3(0, 0, 10), false).GetComponent<Animator>();
    DoorController locked = Level.Door(new Vector3(20, 0, 0), true);
    GameObject player = Level.Player(new Vector3(0, 0, -10));
    GameObject guard = Level.Make("Guard", new Vector3(0, 0, 13), Tags.enemy);
    guard.AddComponent<SphereCollider>().radius = 5;
    guard.AddComponent<CapsuleCollider>();
    // The guard's sphere already overlaps the door at z 13: gap 3 < 5 + 2. Its capsule does not: 3
    // > 0.5 + 2. So the door stays shut.
    Run(0.1f);
    Assert.False(door.GetBool("IsOpen"));
    guard.transform.position = new Vector3(0, 0, 11);
    player.transform.position = new Vector3(0, 0, 9);
    Run(0.1f);
    Assert.True(door.GetBool("IsOpen"));
    Assert.True(door.GetComponent<AudioSource>().isPlaying);
    guard.transform.position = new Vector3(0, 0, 30);
    Run(0.1f);
    // The guard has left, but the player at z 9 is still inside, so the door stays open.
    Assert.True(door.GetBool("IsOpen"));
    player.transform.position = new Vector3(20, 0, 0);
    Run(0.1f);
    Assert.False(door.GetBool("IsOpen"));
    Assert.False(locked.GetComponent<Animator>().GetBool("IsOpen"));
    Assert.True(locked.audioDenied.isPlaying);
    // The player leaves the locked door and comes back with the key. The pair then begins to
    // overlap again and gets a fresh OnTriggerEnter.
    player.transform.position = new Vector3(0, 0, -10);
    player.GetComponent<PlayerController>().hasKey = true;
    Run(0.1f);
    player.transform.position = new Vector3(20, 0, 0);
    Run(0.1f);
    Assert.True(locked.GetComponent<Animator>().GetBool("IsOpen"));
  }

  [Fact]
  public void KeyIsTakenWithItsSound()
  {
    GameObject player = Level.Player(Vector3.zero);
    GameObject managers = Level.Managers();
    KeyController key = Level.Trigger<KeyController>("Key", new Vector3(0, 0, 1));
    // The key at z 1 reaches 1.5 and the capsule 0.5, so they overlap in the first frame. Destroy
    // takes effect at that frame's end.
    Run(1 / 60f);
    Assert.True(player.GetComponent<PlayerController>().hasKey);
    Assert.True(managers.GetComponent<AudioSource>().isPlaying);
    Assert.DoesNotContain(key.gameObject, Engine.objects);
  }

  [Fact]
  public void LaserBlinksAndRaisesTheAlarmOnlyWhileLit()
  {
    Level.Managers();
    GameObject player = Level.Player(new Vector3(1, 0, 5));
    LaserController laser = Level.Laser(new Vector3(1, 0, 0));
    Run(2.1f);
    Assert.False(laser.GetComponent<MeshRenderer>().enabled);
    Assert.False(laser.GetComponent<BoxCollider>().enabled);
    // At z 0 the player stands in the beam's box, but for the next second the laser is still off,
    // so no alarm.
    player.transform.position = new Vector3(1, 0, 0);
    Run(1);
    Assert.False(GameManager.Instance.alermOn);
    Run(1);
    Assert.True(laser.GetComponent<BoxCollider>().enabled);
    Assert.True(GameManager.Instance.alermOn);
    Near(new Vector3(1, 0, 0), GameManager.Instance.lastPlayerPosition);
    // After this change to timmer, three more seconds must show the beam again.
    laser.timmer = -1;
    Run(3);
    Assert.True(laser.GetComponent<MeshRenderer>().enabled);
  }

  [Fact]
  public void SwitchTurnsTheLaserOffOnlyFromInside()
  {
    GameObject player = Level.Player(new Vector3(5, 0, 0));
    LaserController laser = Level.Laser(new Vector3(0, 0, 10));
    SwitchController button = Level.Switch(Vector3.zero, laser.gameObject);
    Input.SetKey(KeyCode.K, true);
    Run(0.1f);
    Assert.True(laser.gameObject.activeSelf);
    // Input.SetKey marks a key down only when it was not held. Releasing K first lets this press
    // count again for GetKeyDown.
    Input.SetKey(KeyCode.K, false);
    player.transform.position = Vector3.zero;
    Input.SetKey(KeyCode.K, true);
    Run(0.1f);
    Assert.False(laser.gameObject.activeSelf);
    Assert.Same(button.mat, button.renderer.material);
    Assert.True(button.GetComponent<AudioSource>().isPlaying);
  }

  [Fact]
  public void CctvRaisesTheAlarmAtThePlayer()
  {
    Level.Managers();
    Level.Player(new Vector3(1, 0, 1));
    // The CCTV trigger reaches 1.5 from the origin, so the player at (1, 0, 1) is inside from the
    // first frame.
    Level.Trigger<CCTVAlerm>("CCTV", Vector3.zero);
    Run(1 / 60f);
    Assert.True(GameManager.Instance.alermOn);
    Near(new Vector3(1, 0, 1), GameManager.Instance.lastPlayerPosition);
  }

  [Fact]
  public void AlarmSoundsTheSirensAndPulsesTheLightUntilStopped()
  {
    AudioManager audio = Level.Managers().GetComponent<AudioManager>();
    // One frame first lets the managers' Awake and Start run before StartAlerm is called.
    Run(1 / 60f);
    GameManager.Instance.StartAlerm(new Vector3(1, 0, 1));
    Run(1.25f);
    Assert.All(audio.alerms, siren => Assert.True(siren.isPlaying));
    Assert.Equal(0.75f, LightManager.Instance.light.intensity, 2);
    GameManager.Instance.StopAlerm();
    Run(1 / 60f);
    Assert.All(audio.alerms, siren => Assert.False(siren.isPlaying));
    Assert.Equal(0, LightManager.Instance.light.intensity);
    Assert.Equal(Vector3.zero, GameManager.Instance.lastPlayerPosition);
  }

  [Fact]
  public void LoneSirenPlaysWhileSet()
  {
    AlermController siren = Level.Trigger<AlermController>("Siren", Vector3.zero);
    siren.alermOn = true;
    // 1.5 s is past the AudioSource's 1 s clip, so a source still playing has been started again.
    Run(1.5f);
    Assert.True(siren.GetComponent<AudioSource>().isPlaying);
    siren.alermOn = false;
    Run(1 / 60f);
    Assert.False(siren.GetComponent<AudioSource>().isPlaying);
  }

  [Fact]
  public void GuardPatrolsInTurnAndChasesAnAlarmUntilItClears()
  {
    Level.Managers();
    Level.Player(new Vector3(50, 0, 0));
    GameObject guard = Level.Guard(Vector3.zero);
    EnemyController pair = Level.Guard(new Vector3(0, 0, 30)).GetComponent<EnemyController>();
    // The second guard walks only between its first two corners, (0, 0, 30) and (6, 0, 30).
    pair.paths = pair.paths[..2];
    Run(11);
    Near(new Vector3(6, 0, 0), guard.transform.position);
    Run(8.5f);
    Near(new Vector3(6, 0, 6), guard.transform.position);
    Near(new Vector3(0, 0, 30), pair.transform.position);
    Run(16.5f);
    Near(Vector3.zero, guard.transform.position);
    Run(4);
    Near(new Vector3(3, 0, 0), guard.transform.position, 0.1f);
    // From about (3, 0, 0) the alarm point is about 20.2 away, some 4 s at speed 5, so 5 s is
    // enough to arrive.
    GameManager.Instance.StartAlerm(new Vector3(0, 0, -20));
    Run(5);
    Assert.Equal(5, guard.GetComponent<NavMeshAgent>().speed);
    Near(new Vector3(0, 0, -20), guard.transform.position);
    Run(3.5f);
    Assert.False(GameManager.Instance.alermOn);
    Assert.Equal(1, guard.GetComponent<NavMeshAgent>().speed);
  }

  [Fact]
  public void GuardSeesOnlyInItsConeWithAClearLineAndIgnoresTheDead()
  {
    Level.Managers();
    GameObject player = Level.Player(new Vector3(1, 0, 4));
    EnemyStatus status = Level.Guard(Vector3.zero).GetComponent<EnemyStatus>();
    Level.Guard(new Vector3(50, 0, 0));
    // The wall at z 2 crosses the line from the guard at the origin to the player at (1, 0, 4).
    // The player is within the guard's sphere either way.
    GameObject wall = Wall(new Vector3(0, 0, 2), new Vector3(4, 3, 0.5f));
    Run(0.1f);
    Assert.False(status.isInVision);
    UnityEngine.Object.Destroy(wall);
    Run(0.1f);
    Assert.True(status.isInVision);
    Assert.True(status.GetComponent<Animator>().GetBool("IsInVision"));
    Assert.True(GameManager.Instance.alermOn);
    // A dead player is not seen, so the alarm stays off once stopped.
    player.GetComponent<PlayerHealth>().health = 0;
    GameManager.Instance.StopAlerm();
    Run(0.1f);
    Assert.False(GameManager.Instance.alermOn);
    player.GetComponent<PlayerHealth>().health = 100;
    // At z −4 the player is still inside the guard's sphere but behind it, outside its cone.
    player.transform.position = new Vector3(1, 0, -4);
    Run(0.1f);
    Assert.False(status.isInVision);
  }

  [Fact]
  public void GuardHearsARunnerButNotASneakerAndPatrolsAgain()
  {
    Level.Managers();
    Level.Player(new Vector3(0, 0, -2));
    GameObject guard = Level.Guard(Vector3.zero);
    EnemyStatus status = guard.GetComponent<EnemyStatus>();
    Level.Guard(new Vector3(50, 0, 0));
    // Walking backward keeps the player 2 behind the guard. Shift held makes it a sneak that the
    // guard must not hear.
    Input.SetAxis("Vertical", -1);
    Input.SetKey(KeyCode.LeftShift, true);
    Run(0.2f);
    Assert.False(status.isHear);
    Input.SetKey(KeyCode.LeftShift, false);
    Run(0.2f);
    Assert.True(status.isHear);
    Assert.NotEqual(Vector3.zero, status.prowlPosition);
    Input.SetAxis("Vertical", 0);
    Run(6);
    Assert.False(status.isInVision);
    Assert.Equal(Vector3.zero, status.prowlPosition);
    Assert.Equal(1, guard.GetComponent<NavMeshAgent>().speed);
  }

  [Fact]
  public void GuardAnimatesFromItsAgentAndShootsOncePerRise()
  {
    Level.Managers();
    GameObject player = Level.Player(new Vector3(0, 0, 100));
    GameObject guard = Level.Guard(Vector3.zero);
    Animator animator = guard.GetComponent<Animator>();
    Run(1 / 60f);
    GameManager.Instance.StartAlerm(new Vector3(30, 0, 40));
    Run(0.1f);
    // Shortly after the alarm Speed is between 0.1 and 3, still rising.
    Assert.InRange(animator.GetFloat("Speed"), 0.1f, 3);
    Run(1.5f);
    // The unit direction to (30, 0, 40) is (0.6, 0, 0.8). 4 is 5 × 0.8, and 0.6435 is acos 0.8 in
    // radians.
    Assert.Equal(4, animator.GetFloat("Speed"), 1);
    Assert.Equal(0.6435f, animator.GetFloat("AngelSpeed"), 2);
    player.GetComponent<PlayerHealth>().health = 1000;
    player.transform.position = guard.transform.position + new Vector3(0, 0, 4);
    Vector3 standing = guard.transform.position;
    Run(4);
    Assert.True(animator.GetBool("IsInVision"));
    // Four seconds of aim give four rises of Shot past 0.5, so 4 × 112 is taken from a health of
    // 1000. That health outlasts them.
    Assert.Equal(1000 - 4 * 112, player.GetComponent<PlayerHealth>().health, 2);
    Near(standing, guard.transform.position, 1e-4f);
  }

  [Fact]
  public void DeathStopsTheGuardAndTheAlarmAndReloadsAfterFourSeconds()
  {
    Level.Managers();
    GameObject player = Level.Player(Vector3.zero);
    // The guard 4 behind the player faces +z, so it sees the player at the origin.
    EnemyStatus status = Level.Guard(new Vector3(0, 0, -4)).GetComponent<EnemyStatus>();
    Level.Guard(new Vector3(50, 0, 0));
    Run(0.1f);
    Assert.True(status.isInVision);
    PlayerHealth.Instance.TakeDamage(40);
    Assert.Equal(60, PlayerHealth.Instance.health);
    Assert.False(player.GetComponent<Animator>().GetBool("IsDead"));
    PlayerHealth.Instance.TakeDamage(60);
    Assert.True(player.GetComponent<Animator>().GetBool("IsDead"));
    Assert.False(status.isInVision);
    Assert.False(GameManager.Instance.alermOn);
    ReloadsAfter(player, 4);
  }

  [Fact]
  public void LiftOpensRisesAndReloadsAfterTheWait()
  {
    GameObject player = Level.Player(new Vector3(0, 0, 10));
    LiftDoorController lift = Level.Lift(Vector3.zero);
    Run(1);
    Assert.Equal(-1.5f, lift.leftLiftDoor.position.x, 1);
    player.transform.position = Vector3.zero;
    // Once the player is inside, the lift stays at y 0 for 3.9 s and has risen half a second
    // later.
    Run(3.9f);
    Assert.Equal(0, lift.transform.position.y);
    Run(0.5f);
    Assert.True(lift.transform.position.y > 0);
    ReloadsAfter(player, 2.6f);
  }

  [Fact]
  public void TheStartWalksThroughTheLevelToTheLift()
  {
    // The lines are three seconds of w, then "x", which the host rejects with "? give". Then come
    // 250 more frames of w and two waits of 240 frames with no keys.
    Console.SetIn(new StringReader("w 60\nw 60\nw 60\nx\nw 60\nw 60\nw 60\nw 70\n240\n240\n"));
    StringWriter output = new StringWriter();
    Console.SetOut(output);
    // This runs the host's top-level statements with Console redirected. They read lines until the
    // StringReader runs out.
    typeof(Level).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
    string text = output.ToString();
    Assert.Contains("open doors: Door", text);
    Assert.Contains("key yes", text);
    Assert.Contains("open doors: KeyDoor", text);
    Assert.Contains("alarm on", text);
    Assert.Contains("? give", text);
    Assert.Contains("Scene 0 loaded again.", text);
    // The alarm must read off again after it was first on. That happens after the scene is loaded
    // again.
    Assert.Contains("alarm off", text.Substring(text.IndexOf("alarm on")));
  }
}
