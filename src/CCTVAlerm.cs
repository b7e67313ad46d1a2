using UnityEngine;

public class CCTVAlerm : MonoBehaviour
{

  /// <summary>
  /// Fires every physics step the player stays in view, which keeps refreshing the last known
  /// position.
  /// </summary>
  void OnTriggerStay(Collider collider)
  {
    if (collider.tag == Tags.player)
    {
      GameManager.Instance.StartAlerm(collider.transform.position);
    }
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
