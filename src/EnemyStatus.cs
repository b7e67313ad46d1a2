/*
 * Tracks, for one enemy, whether the player in its sphere trigger is seen or heard, and keeps
 * prowlPosition, the spot EnemyController chases. Sight needs an unblocked ray to the player
 * within half of VisionAngel of forward, and it also raises the global alarm. Hearing needs the
 * player in the WalkAndRun state and a NavMesh path shorter than the sphere radius. Each frame any
 * new GameManager.lastPlayerPosition is copied into prowlPosition, so an alarm raised elsewhere
 * draws the enemy in. Checks stop once player health is zero or below.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyStatus : MonoBehaviour
{
  [Range(0, 360)]
  public float VisionAngel = 180;
  public bool isInVision = false;

  public bool isHear = false;
  /// <summary>
  /// Vector3.zero means there is nothing to chase; EnemyController patrols while it holds this
  /// value.
  /// </summary>
  public Vector3 prowlPosition = Vector3.zero;

  NavMeshAgent nav;

  SphereCollider sphere;
  /// <summary>
  /// Holds whichever EnemyStatus ran Awake last.
  /// </summary>
  private static EnemyStatus instance;

  //记录
  private Vector3 prePosition;
  public static EnemyStatus Instance
  {
    get { return instance; }
  }



  private void Awake()
  {
    instance = this;

    nav = GetComponent<NavMeshAgent>();
    sphere = GetComponent<SphereCollider>();
  }

  void OnTriggerStay(Collider collider)
  {
    if(collider.tag != Tags.player)
    {
      return;
    }

    if(PlayerHealth.Instance.health <= 0)
    {
      return;
    }

    // CanSee runs first; if both checks succeed, both write the same position.
    CanSee(collider);

    CanHear(collider);
    
  }

  private void CanHear(Collider collider)
  {
    //获取动画信息
    if(collider.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("WalkAndRun"))
    {
      NavMeshPath path = new NavMeshPath();
      // If no path is found, isHear keeps its previous value.
      bool isPass = nav.CalculatePath(collider.transform.position, path);
      if (isPass)
      {
        // The path length is summed from the enemy through each corner to the player. For example,
        // legs of 3, 4 and 2 give 9, which counts as heard only if the radius is above 9.
        Vector3[] vector3s = new Vector3[path.corners.Length + 2];
        vector3s[0] = transform.position;
        vector3s[vector3s.Length - 1] = collider.transform.position;
        //从1开始，最后一个不需要赋值
        for (int i = 1; i < vector3s.Length - 1; i++)
        {
          vector3s[i] = path.corners[i - 1];
        }
        float dist = 0.0f;
        for(int i =1 ;i < vector3s.Length; i++)
        {
          dist += (vector3s[i] - vector3s[i - 1]).magnitude;
        }
        if(dist < sphere.radius)
        {
          isHear = true;
          prowlPosition = collider.transform.position;
        }
        else
        {
          isHear = false;
        }
      
      }

    }
    else
    {
      isHear = false;
    }
  }

  private void CanSee(Collider collider)
  {
    RaycastHit hit;
    bool isHit = Physics.Raycast(transform.position, collider.transform.position - transform.position, out hit);
    if (isHit)
    {
      if (hit.collider.tag == Tags.player)
      {
        float angel = Vector3.Angle(transform.forward, collider.transform.position - transform.position);
        // VisionAngel is the full cone, so 180 accepts anything up to 90° on either side of
        // forward.
        if (angel <= VisionAngel / 2)
        {
          isInVision = true;
          prowlPosition = collider.transform.position;
          GameManager.Instance.StartAlerm(collider.transform.position);
        }
        else
        {
          isInVision = false;
        }
      }
      else
      {
        isInVision = false;
      }
    }
    else
    {
      isInVision = false;
    }

    
  }

  void OnTriggerExit(Collider collider)
  {
    if (collider.tag == Tags.player)
    {
      isInVision = false;
      isHear = false;
    }
  }


  void CheckPosition()
  {
    // The global spot is copied only when it changes, so it does not overwrite a local
    // prowlPosition from sight or hearing every frame.
    if (prePosition != GameManager.Instance.lastPlayerPosition)
    {
      prowlPosition = GameManager.Instance.lastPlayerPosition;

      prePosition = GameManager.Instance.lastPlayerPosition;

    }
  }

  public void PlayerDead()
  {
    isInVision = false;
  }
  // Start is called before the first frame update
  void Start()
  {
    // Start runs after every Awake, so GameManager.Instance is set. Seeding prePosition stops the
    // first frame from copying an unchanged value.
    prePosition = GameManager.Instance.lastPlayerPosition;
  }

 
  // Update is called once per frame
  void Update()
  {
    CheckPosition();
  }
}
