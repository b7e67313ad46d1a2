/*
 * Each frame the camera moves toward one of five points on a line from its starting offset behind
 * the player to a spot straight above the player at the same distance. It uses the first of those
 * points from which a ray reaches the player, then eases its rotation toward looking at the
 * player.
 */
using UnityEngine;

public class CamController : MonoBehaviour
{
  public float smoothSpeed = 3.0f;
  private Vector3 distance;
  private Transform player;

  void KeepPosition()
  {
    Vector3 v1 = player.position + distance;

    // This point keeps the length of the starting offset but lies directly overhead.
    Vector3 v2 = player.position + Vector3.up * distance.magnitude;


    Vector3 v3 = Vector3.Lerp(v1, v2, 0.25f);
    Vector3 v4 = Vector3.Lerp(v1, v2, 0.5f);
    Vector3 v5 = Vector3.Lerp(v1, v2, 0.75f);


    int count = 0;
    Vector3[] vector3s = { v1, v3, v4, v5, v2 };
    // Points are tested from v1 toward v2. If none of them sees the player, count stays 0 and the
    // original offset is used.
    for (int i = 0; i < vector3s.Length; i++)
    {
      RaycastHit hit;
      bool isOk =Physics.Raycast(vector3s[i], player.position - vector3s[i], out hit);
      if (isOk && hit.collider.tag==Tags.player)
      {
        count = i;
        break;
      }
     
    }
    print(count);




    // A lerp by deltaTime*smoothSpeed closes a share of the gap each frame, e.g. 0.02*3 = 6% at 50
    // fps.
    transform.position = Vector3.Lerp(transform.position, vector3s[count], Time.deltaTime * smoothSpeed);

    // LookAt snaps the rotation, so the old rotation is saved first and the next lines ease toward
    // the new one.
    Quaternion rota = transform.rotation;
    // Make sure the camera looks at the player.
    transform.LookAt(player);

    Quaternion rota2 = transform.rotation;

    transform.rotation = Quaternion.Lerp(rota, rota2, Time.deltaTime * smoothSpeed);
  }

  private void Awake()
  {
    player = GameObject.FindGameObjectWithTag(Tags.player).transform;
    // The offset is taken from the scene layout, so a Player-tagged object must exist when Awake
    // runs.
    distance = transform.position - player.position;


  }
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    KeepPosition();
        
  }
}
