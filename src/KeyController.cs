using UnityEngine;

public class KeyController : MonoBehaviour
{

  private void OnTriggerEnter(Collider collider)
  {
    if(collider.tag == Tags.player)
    {
      collider.GetComponent<PlayerController>().hasKey = true;

      AudioManager.Instance.PlayKey();

      // Destroyed at once so the key gives one pickup.
      Destroy(gameObject);
    }
  }
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
