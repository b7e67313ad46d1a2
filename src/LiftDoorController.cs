/*
 * Each frame the two lift doors slide along x toward their outer-door targets. Once the player has
 * stayed in the trigger for winRestTime seconds, the lift rises and the first scene in the build
 * loads three seconds later. Leaving the trigger resets the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LiftDoorController : MonoBehaviour
{
  public Transform leftLiftDoor;
  public Transform rightLiftDoor;

  private float winTimer = 0.0f;
  public Transform leftOutDoor;
  public Transform rightOutDoor;
  public float moveSpeed = 4.0f;
  public float winRestTime = 4.0f;
  public float speed = 0.8f;
  void LiftDoorMove()
  {
    // Lerping from the current x by deltaTime*moveSpeed closes a fixed share of the gap each
    // frame, so the doors ease out without overshooting.
    float x1 = Mathf.Lerp(leftLiftDoor.position.x, leftOutDoor.position.x, Time.deltaTime * moveSpeed);
    float x2 = Mathf.Lerp(rightLiftDoor.position.x, rightOutDoor.position.x, Time.deltaTime * moveSpeed);
    leftLiftDoor.position = new Vector3(x1, leftLiftDoor.position.y, leftLiftDoor.position.z);
    rightLiftDoor.position = new Vector3(x2, rightLiftDoor.position.y, rightLiftDoor.position.z);
       

    
  }


  void OnTriggerStay(Collider collider)
  {
    if(collider.tag != Tags.player)
    {
      return;
    }

    winTimer += Time.deltaTime;
    // Past the threshold this branch runs on every physics step while the player stays, moving the
    // lift up and starting another Reload each time.
    if (winTimer >= winRestTime)
    {
      transform.Translate(Vector3.up * Time.deltaTime * speed);

      //停留几秒
      StartCoroutine(Reload());
    }

  }


  IEnumerator  Reload()
  {

    yield return new WaitForSeconds(3);
    SceneManager.LoadScene(0);
    
    

  }
  /// <summary>
  /// Any collider leaving the trigger resets the timer, not only the player.
  /// </summary>
  void OnTriggerExit()
  {
    winTimer = 0.0f;
  }
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    LiftDoorMove();
  }
}
