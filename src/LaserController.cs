/*
 * Cycles a laser between visible and solid for onTime seconds and hidden for offTime seconds by
 * switching its renderer and box collider. While the player stays in its trigger, it raises the
 * alarm at the player's position.
 */
using UnityEngine;

public class LaserController : MonoBehaviour
{
  private MeshRenderer renderer;
  private BoxCollider collider;
  public float timmer = 0.0f;
  public float onTime = 2.0f;
  public float offTime = 2.0f;
  private bool isOn = true;
  // Start is called before the first frame update
  void Start()
  {

  }
  private void Controller()
  {
    // A timmer of exactly -1, which can be set in the inspector, freezes the laser in its current
    // state.
    if (timmer == -1)
    {
      return;
    }
    timmer += Time.deltaTime;

     //延迟一段时间关掉
    if (timmer > onTime && isOn)
    {
      isOn = false;

      // Resetting here means the off check below sees about zero and cannot fire in the same
      // frame.
      timmer = 0.0f;

      //显示和碰撞关闭
      renderer.enabled = false;
      collider.enabled = false;
    }

    if (timmer > offTime && !isOn)
    {
      isOn = true;

      timmer = 0.0f;

      renderer.enabled = true;
      collider.enabled = true;
    }
  }

  void OnTriggerStay(Collider collider)
  {
    if (collider.tag == Tags.player)
    {
      GameManager.Instance.StartAlerm(collider.transform.position);
    }
  }
  private void Awake()
  {
    renderer = GetComponent<MeshRenderer>();
    collider = GetComponent<BoxCollider>();
  }

  void Update()
  {
    Controller();
  }
}
