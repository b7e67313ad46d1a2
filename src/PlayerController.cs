/*
 * Reads the movement axes each frame and eases the animator's Speed toward 5.5 while input is held
 * and toward 0 otherwise. It also turns the player toward the input direction, sets sneaking from
 * Left Shift, and plays the footstep clip while in WalkAndRun. The key pickup sets hasKey, and key
 * doors read it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
  public bool hasKey = false;
  private Animator animator;
  private float speed;
  public float speedStart = 10.0f;
  public float speedStop = 15.0f;
  public float angelSpeed = 10.0f;

  private AudioSource audio;

  private void Awake()
  {
    animator = GetComponent<Animator>();

    audio = GetComponent<AudioSource>();
  }
  // Start is called before the first frame update
  void Start()
  {

  }

  private void CheckSneak()
  {
    if (Input.GetKey(KeyCode.LeftShift))
    {
      animator.SetBool("IsSneak", true);
    }
    else
    {
      animator.SetBool("IsSneak", false);
    }
  }

  private void ChangeAngel(Vector3 direction)
  {
    // Turning is capped at deltaTime*angelSpeed radians per frame, and the zero magnitude change
    // keeps forward at unit length.
    transform.forward = Vector3.RotateTowards(transform.forward, direction, Time.deltaTime * angelSpeed, 0.0f);
  }

  private void PlayFootStep()
  {
    //由轨道获取动画信息
    AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
    if(info.IsName("WalkAndRun") && !audio.isPlaying)
    {
      audio.Play();
    }
  }

  void Move()
  {
    float x = Input.GetAxis("Horizontal");
    float z = Input.GetAxis("Vertical");
    //判断状态
    if (Mathf.Abs(x) > 0.05 || Mathf.Abs(z) > 0.05)
    {
      // With speedStart 10 at 50 fps, each frame covers 20% of the gap. The stop rate of 15 covers
      // 30%, so stopping is quicker than starting.
      speed = Mathf.Lerp(animator.GetFloat("Speed"), 5.5f, Time.deltaTime * speedStart);
      //经过插值设置速度
    }
   
    else
    {
      //经过差值，从走变为不动，速度为0
      speed = Mathf.Lerp(animator.GetFloat("Speed"), 0.0f, Time.deltaTime * speedStop);
     

    }
    animator.SetFloat("Speed", speed);

    CheckSneak();
    //控制角度
    ChangeAngel(new Vector3(x, 0, z));
  }
  // Update is called once per frame
  void Update()
  {
    Move();

    PlayFootStep();
  }
}
