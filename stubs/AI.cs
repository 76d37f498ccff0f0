// Stand-in for the Unity engine's navigation: open ground everywhere, and an agent walks to its
// destination in a straight line, frame by frame.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // A path is found when nothing solid without a rigidbody stands on the straight way there.
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            Vector3 from = transform.position + Vector3.up * 0.5f;
            Vector3 way = targetPosition + Vector3.up * 0.5f - from;
            return !Physics.Cast(from, way, way.magnitude, c => !c.isTrigger && c.attachedRigidbody == null, out RaycastHit hit);
        }

        internal void Step()
        {
            if (destination == null)
            {
                return;
            }
            Vector3 way = destination.Value - transform.position;
            way.y = 0;
            float step = speed * Time.deltaTime;
            transform.position += way.magnitude <= step ? way : way.normalized * step;
        }
    }

    public class NavMeshPath
    {
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Area mask 0 names no area, so nothing is found.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return areaMask != 0;
        }
    }
}
