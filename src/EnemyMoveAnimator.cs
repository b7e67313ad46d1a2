/*
 * Drives an enemy's Animator from its NavMeshAgent and EnemyStatus. Each frame, Move turns the
 * agent's desired velocity into the Speed and AngelSpeed parameters. Shoot then copies isInVision
 * to the animator and applies damage to PlayerHealth.Instance once per shot.
 */
using UnityEngine;
using UnityEngine.AI;


public class EnemyMoveAnimator : MonoBehaviour
{
  private Animator animator;
  private NavMeshAgent nav;
  private EnemyStatus status;
  private float speed;

//角度差
  private float angelSpeed;

  [Range(0, 100)]
  public int damage = 30;

  private Transform player;
  private bool isShoot = false;
  public float smooth = 0.3f;


  // Start is called before the first frame update
  void Start()
  {

  }

  private void Awake()
  {
    nav = GetComponent<NavMeshAgent>();
    animator = GetComponent<Animator>();
    status = GetComponent<EnemyStatus>();

    player = GameObject.FindGameObjectWithTag(Tags.player).transform;
  }

  void Shoot()
  {
    animator.SetBool("IsInVision", status.isInVision);

    // The Shot curve rising above 0.5 marks a shot. isShoot latches, so each shot deals damage
    // only once until the curve drops back.
    if(animator.GetFloat("Shot") > 0.5)
    {
      if (!isShoot)
      {
        // Damage falls with distance: the default damage of 30 at 10 units gives 30 + 90 - 20 =
        // 100.
        float hurt = damage + 90 - (player.position - transform.position).magnitude * 2;

        PlayerHealth.Instance.TakeDamage(hurt);

        isShoot = true;
      }
    }
    else
    {
      isShoot = false;
    }
  }

  void Move()
  {
    if (nav.desiredVelocity == Vector3.zero)
    {
      speed = 0;
      angelSpeed = 0;
    }
    else
    {
      //求出夹角
      float angel = Vector3.Angle(transform.forward, nav.desiredVelocity);
      //判断后退
      if (angel > 90)
      {
        // Past 90° the target lies behind the enemy, so forward speed is zero and the enemy only
        // turns.
        speed = 0;
      }
      else
      {
        //求出投影长度
        Vector3 result = Vector3.Project(nav.desiredVelocity, transform.forward);

        // This is the part of the desired velocity that lies along the enemy's forward direction.
        speed = result.magnitude;
      }

      angelSpeed = angel * Mathf.Deg2Rad;

      // A y below zero means the velocity points to the left of forward, so the turn value is made
      // negative.
      if(Vector3.Cross(transform.forward,nav.desiredVelocity).y <0)
      {
        angelSpeed = -angelSpeed;
      }

     
    }

    // This overload damps each parameter toward its target over smooth seconds instead of setting
    // it at once.
    animator.SetFloat("AngelSpeed", angelSpeed, smooth, Time.deltaTime);
    animator.SetFloat("Speed", speed, smooth, Time.deltaTime);

  }

  // Update is called once per frame
  void Update()
  {
    Move();
    Shoot();
  }
}
