using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
  public Transform[] paths;
  private NavMeshAgent nav;
  private EnemyStatus status;
  public float moveRestTime = 3.0f;
  private float moveTimer = 0.0f;
  public float chaseRestTime = 3.0f;
  private float chaseTimer = 0.0f;
  private int index = 0;
  // Start is called before the first frame update
  void Start()
  {
        
  }

  private void Awake()
  {
    nav = GetComponent<NavMeshAgent>();
    status = GetComponent<EnemyStatus>();

    // paths must have at least one entry, or Awake throws.
    nav.destination = paths[index].position;
    nav.updateRotation = false;
  }

  private void Shooting()
  {
    nav.Stop();
  }

  private void Prowling()
  {
    nav.destination = paths[index].position;
    nav.speed = 1.0f;
    nav.Resume();
    // Within 0.5 units of a waypoint the guard waits moveRestTime seconds before moving on.
    if (nav.remainingDistance < 0.5f)
    {
      moveTimer += Time.deltaTime;

      if (moveTimer >= moveRestTime)
      {
        index++;
        index %= paths.Length;

        nav.destination = paths[index].position;

        nav.updateRotation = false;
        nav.Resume();
        moveTimer = 0f;

      }
    }

  }

  private void Chasing()
  {
   
    nav.destination = status.prowlPosition;
    nav.speed = 5.0f;
    nav.updateRotation = false;
    nav.Resume();
    // After chaseRestTime seconds near the last sighting with no contact, the alarm clears and a
    // position only heard is dropped too.
    if(nav.remainingDistance < 2.0f)
    {
      chaseTimer += Time.deltaTime;
      if (chaseTimer > chaseRestTime)
      {
        GameManager.Instance.StopAlerm();
        status.prowlPosition = Vector3.zero;
        chaseTimer = 0;
      }
    }
   
  }
  // Update is called once per frame
  void Update()
  {
    // Priority order: shoot if the player is seen, chase a known position, otherwise patrol.
    if(status.isInVision)
    {
      Shooting();
    }
    else if(status.prowlPosition!=Vector3.zero)
    {
      Chasing();
    }
    else
    {
      Prowling();

    }
  }
}
