/*
 * Plays the key-pickup sound from this object's AudioSource, and starts or stops every source in
 * alerms. GameManager calls AlermOn or AlermOff every frame, and KeyController calls PlayKey.
 * Instance holds whichever AudioManager ran Awake last.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
 
  public AudioSource[] alerms;

  private AudioSource audio;
  private bool alermOn = true;

  private static AudioManager instance;

  public static AudioManager Instance
  {
    get { return instance; }
  }

  public void PlayKey()
  {
     audio.Play();
  }

  public void AlermOn()
  {
    
    // Sources that are already playing are left alone, so calling this every frame does not
    // restart the alarm clip.
    foreach (AudioSource i in alerms)
    {
      if (!i.isPlaying)
      {
        i.Play();
      }
    }
    
  }

  public void  AlermOff()
  {

    foreach (AudioSource i in alerms)
     {
        i.Stop();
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

  private void Awake()
  {
    instance = this;
    audio = GetComponent<AudioSource>();
  }
}
