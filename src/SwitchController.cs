using UnityEngine;


public class SwitchController : MonoBehaviour
{
  public GameObject laser;
  public MeshRenderer renderer;
  public Material mat;
  private AudioSource audio;

  void OnTriggerStay(Collider collider)
  {
    // GetKeyDown in a physics callback can miss presses that fall between fixed steps.
    if(collider.tag == "Player" && Input.GetKeyDown(KeyCode.K))
    {
      laser.SetActive(false);
      renderer.material = mat;
      audio.Play();
    }
  }
  private void Awake()
  {
    audio = GetComponent<AudioSource>();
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
