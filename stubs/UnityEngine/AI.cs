// Stands in for the Unity engine's navigation, on open flat ground with nothing in the way: the
// agent goes straight to its destination and a path is that straight line.
namespace UnityEngine.AI
{
  public class NavMeshAgent : Behaviour
  {
    public Vector3 destination;
    public float speed = 3.5f;
    public bool updateRotation = true;
    private bool stopped;

    public float remainingDistance
    {
      get { return (destination - transform.position).magnitude; }
    }

    /// <summary>
    /// Toward the destination at speed; zero when stopped or there.
    /// </summary>
    public Vector3 desiredVelocity
    {
      get { return stopped || remainingDistance < 1e-4f ? Vector3.zero : (destination - transform.position) * (speed / remainingDistance); }
    }

    public void Stop()
    {
      stopped = true;
    }

    public void Resume()
    {
      stopped = false;
    }

    public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
    {
      path.corners = new[] { transform.position, targetPosition };
      return true;
    }

    internal override void Advance()
    {
      Vector3 velocity = desiredVelocity;
      if (updateRotation)
      {
        transform.forward = velocity;
      }
      if (velocity != Vector3.zero)
      {
        transform.position = speed * Time.deltaTime >= remainingDistance ? destination : transform.position + velocity * Time.deltaTime;
      }
    }
  }

  public class NavMeshPath
  {
    public Vector3[] corners = new Vector3[0];
  }
}
