using UnityEngine;

/// <summary>
/// Plays its own AudioSource while alermOn is set; Update polls the flag each frame, so setting it
/// is enough.
/// </summary>
public class AlermController : MonoBehaviour
{
  public bool alermOn = false;

  private AudioSource audio;


  private static AlermController instance;

  public static AlermController Instance
  {
    get { return instance; }
  }


  // Start is called before the first frame update
  void Start()
  {
     
  }

  private void Alerm()
  {
    if(alermOn &&!audio.isPlaying)
    {
      audio.Play();
    }

    if(!alermOn)
    {
      audio.Stop();
    }
  }

  // Update is called once per frame
  void Update()
  {
    Alerm();
  }

  private void Awake()
  {
    // Last instance to wake wins; only one is expected per scene.
    instance = this;

    audio = GetComponent<AudioSource>();
  }
}
