using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class MenuSoldier : MonoBehaviour
{
    [SerializeField] public Transform pointNorth, pointSouth;
    NavMeshAgent agent;
    Transform destination;
    Transform nextDest;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Vector3 pos = this.transform.position;
        float disToNorth = Vector3.Distance(pos, pointNorth.position);
        float disToSouth = Vector3.Distance(pos, pointSouth.position);
        // The farther point is the first target and the nearer one comes next. When both distances
        // are equal, both fields get pointSouth.
        destination = (disToNorth > disToSouth) ? pointNorth : pointSouth;
        nextDest = (disToNorth < disToSouth) ? pointNorth : pointSouth;
    }

    // Update is called once per frame
    void Update()
    {
        Move(destination.position);
        float distance = (transform.position - destination.position).magnitude;

        // Within 0.8 units of the target the two points swap, so the soldier walks back and forth
        // between them.
        if (distance < 0.8f)
        {
            Transform temp = destination;
            destination = nextDest;
            nextDest = temp;
        }
    }
    /// <summary>
    /// Make the soldier move (call new path generator) 
    /// </summary>
    /// <param name="point">Destination of NavMeshAgent part</param>
    void Move(Vector3 point)
    {
        agent.SetDestination(point);
    }
}
