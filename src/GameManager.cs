/*
 * Holds the global alarm flag and the player's last reported position; StartAlerm and StopAlerm
 * set both. Each frame CheckAlerm passes the flag to AudioManager and LightManager, so both must
 * exist in the scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
  private static GameManager instance;
  public static GameManager Instance
  {
    get { return instance; }
  }

  public bool alermOn = false;

  /// <summary>
  /// Vector3.zero means no position; EnemyStatus copies each change of this value into
  /// prowlPosition.
  /// </summary>
  public Vector3 lastPlayerPosition = Vector3.zero;

  public void StopAlerm()
  {
    alermOn = false;
    lastPlayerPosition = Vector3.zero;
  }

  public void StartAlerm(Vector3 position)
  {
    alermOn = true;
    lastPlayerPosition = position;
  }

  private void CheckAlerm()
  {
   
    if(alermOn)
    {
      AudioManager.Instance.AlermOn();
      LightManager.Instance.StartAlermLight();  
    }
    else
    {
      AudioManager.Instance.AlermOff();
      LightManager.Instance.StopAlermLight();
    }
  }
  private void Awake()
  {
    instance = this;
  }

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    CheckAlerm();
  }
}
