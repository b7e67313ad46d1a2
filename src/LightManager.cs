/*
 * Pulses one light's intensity while GameManager reports the alarm on, and sets it to zero
 * otherwise.
 */
using UnityEngine;

public class LightManager : MonoBehaviour
{
  private static LightManager instance;
  public static LightManager Instance
  {
    get { return instance; }
  }

  public Light light;
  private float timmer = 0.0f;
  public float lightSpeed = 3.0f;


  public void StartAlermLight()
  {
    timmer += Time.deltaTime;
    // PingPong keeps the intensity between 0 and 1; a timmer of 1.3 gives 0.7. The timer only
    // advances while the alarm is on, so the pulse resumes where it stopped.
    light.intensity = Mathf.PingPong(timmer, 1.0f);
  }

  public void StopAlermLight()
  {
    light.intensity = 0.0f;
  }
  private void Awake()
  {
    instance = this;
  }
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
