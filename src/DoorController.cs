/*
 * Sets the door's IsOpen animation when the player, or an enemy's capsule collider, enters its
 * trigger, and clears it when the count of those inside falls to zero. A key door opens only for a
 * player with hasKey; for any other player it plays the denied sound. Each frame the door sound
 * plays while the animator is in a transition.
 */
using UnityEngine;


public class DoorController : MonoBehaviour
{
  /// <summary>
  /// Counts the qualifying colliders inside the trigger; the door closes at zero or below.
  /// </summary>
  private int count = 0;

  public bool needKey = false;
  private Animator animator;
  private AudioSource audio;
  public AudioSource audioDenied;

  void OnTriggerEnter(Collider collider)
  {
    if(needKey && collider.tag == Tags.player)
    {  
      if (collider.GetComponent<PlayerController>().hasKey)
      {
        count++;
        animator.SetBool("IsOpen",true);
        
      }
      else
      {
        if (!audioDenied.isPlaying)
        {
          audioDenied.Play();
        }
      }
    }
    
    // && binds before ||, so this reads (unlocked door and player) or (enemy with a capsule
    // collider).
    if(!needKey && collider.tag ==Tags.player ||
      collider.tag ==Tags.enemy && collider is CapsuleCollider)
    {
      count++;
      animator.SetBool("IsOpen",true);
    }
  }

  void OnTriggerExit(Collider collider)
  {
    // Only a player holding the key decrements here, which matches the only case that incremented
    // on entry.
    if(needKey && collider.tag == Tags.player && (collider.GetComponent<PlayerController>().hasKey))
    {
      count--;

      
    }
    if(!needKey && collider.tag ==Tags.player ||
      collider.tag ==Tags.enemy && collider is CapsuleCollider)
    {
      count--;
    }

    if (count <= 0)
    {
      animator.SetBool("IsOpen",false);
    }
   
  }
  private void Awake()
  {
   animator = GetComponent<Animator>();

    audio = GetComponent<AudioSource>();
  }

  void Start()
  {

  }

 void  PlayDoor()
  {
    if(animator.IsInTransition(0) && !audio.isPlaying)
    {
      audio.Play();
    }
  }
  void Update()
  {
    PlayDoor();
  }
}
