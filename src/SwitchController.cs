using UnityEngine;


public class SwitchController : MonoBehaviour
{
  public GameObject laser;
  public MeshRenderer renderer;
  public Material mat;
  private AudioSource audio;

  void OnTriggerStay(Collider collider)
  {
    // The held key is read, as a press can fall between physics steps; once off, the laser stays.
    if(collider.tag == Tags.player && Input.GetKey(KeyCode.K) && laser.activeSelf)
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
