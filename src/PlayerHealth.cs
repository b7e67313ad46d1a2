/*
 * Holds the player's health, which TakeDamage lowers. At zero or below, PlayerDead plays the death
 * animation, clears every enemy's vision flag, stops the alarm and reloads the first scene after
 * four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
  private static PlayerHealth instance;

  public float health = 100;

  private Animator animator;
  
  

  public static PlayerHealth Instance
  {
    get { return instance; }
  }


  public void TakeDamage(float damage)
  {
    health -= damage;
    if(health <= 0)
    {
      PlayerDead();
    }
  }

  private void PlayerDead()
  {
    animator.SetBool("IsDead", true);
    // FindObjectsOfType reaches every enemy, because EnemyStatus.Instance holds only one.
    foreach (EnemyStatus status in FindObjectsOfType<EnemyStatus>())
    {
      status.PlayerDead();
    }
    GameManager.Instance.StopAlerm();
    StartCoroutine(Restart());

  }
  IEnumerator Restart()
  {
    yield return new WaitForSeconds(4);
    SceneManager.LoadScene(0);
  }
    private void Awake()
  {
    instance = this;
    animator = GetComponent<Animator>();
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
