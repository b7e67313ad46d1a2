/*
 * Tag strings that the scripts compare against collider tags.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{
  public const string player = "Player";
  public const string enemy = "Enemy";
  
}
