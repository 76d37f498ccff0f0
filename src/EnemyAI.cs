/*
 * Chooses an enemy's action each frame from range and sight checks: patrol to random NavMesh
 * points, chase, stand and fire, or walk to a remembered player position. Seeing the player stores
 * that position and alerts nearby allies through CallRespond, and EnemyStatus does the same on
 * damage. EnemyShoot writes canFire, mustReload and attackRange each frame, and the fire and
 * reload flags go to the Animator.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Status))]
public class EnemyAI : MonoBehaviour
{
    NavMeshAgent agent;

    public Transform player;

    [SerializeField] LayerMask whatIsGround;
    [SerializeField] LayerMask whatIsPlayer;
    [SerializeField] LayerMask whoAreAllies;

    [SerializeField] Transform Eyes;
    [SerializeField] Transform head;
    [SerializeField] Transform neck;

    Animator anim;
    EnemyShoot shoot;
    Status status;

    /// <summary>
    /// Half extent of the alert box, so a value of 10 covers a 20-unit cube.
    /// </summary>
    public float cryRange;
    /// <summary>
    /// Last known player position, written here, by allies' CallRespond and by EnemyStatus.
    /// </summary>
    public Vector3 playerOldPosition;
    public Collider[] partners;


    [Header("Patrolling")]
    public Vector3 walkPoint;
    public float walkPointRange;
    bool walkPointSet;

    [Header("Attack")]
    public bool isFiring, isReloading;
    public bool canFire;
    public bool canReload;
    public bool mustReload;

    [Header("State")]
    public float sightRange;
    public float attackRange;

    public bool playerInSightRange;
    public bool playerInAttackRange;
    public bool playerSeen;
    public bool oldPositionVerified;

    public void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        shoot = GetComponent<EnemyShoot>();
        status = GetComponent<Status>();
        oldPositionVerified = true;
    }

    private void Update()
    {
        playerInSightRange = Physics.CheckSphere(transform.position, sightRange, whatIsPlayer);
        playerInAttackRange = Physics.CheckSphere(transform.position, attackRange, whatIsPlayer);

        Debug.DrawRay(Eyes.position, (player.position + Vector3.up * 1.6f) - Eyes.position, Color.red);
        // The ray aims 1.6 units above the player's pivot and has no mask, so any collider in
        // between hides the player.
        if (Physics.Raycast(Eyes.position, (player.position + Vector3.up * 1.6f) - Eyes.position, out RaycastHit hit, sightRange))
        {
            if (hit.collider.tag == "Player")
                playerSeen = true;
            else
                playerSeen = false;
        }
        else
            playerSeen = false;

        if (playerSeen)
        {
            // This is reset on every frame the player is visible, so the first frame without sight
            // starts a walk to the last seen spot.
            oldPositionVerified = false;
            playerOldPosition = player.position;
            CallOthers();
        }
        if (!status.isDead)
        {
            // While the player is unseen, an unverified position takes priority over patrolling,
            // chasing and attacking.
            if (!oldPositionVerified && !playerSeen)
            {
                VerifyOldPosition();
            }
            else
            {
                if (!playerSeen) Patrolling();
                if (playerInSightRange && playerSeen && !playerInAttackRange) ChasePlayer();
                // Chase and attack exclude each other through playerInAttackRange, and any frame
                // without an attack clears isFiring.
                if (playerInAttackRange && playerSeen && playerInSightRange) AttackPlayer();
                else
                {
                    isFiring = false;
                }
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
        AnimationCheck();
    }
    void AnimationCheck()
    {
        anim.SetBool("fire", isFiring);
        anim.SetBool("reload", isReloading);
    }

    void Patrolling()
    {
        isFiring = false;
        // Undoes the neck aim set by LookAtPoint and straightens the head.
        head.localRotation = Quaternion.Euler(Vector3.zero);
        neck.localRotation = Quaternion.Euler(Vector3.zero);
        if (!walkPointSet)
        {
            SearchWalkPoint();
        }

        if (walkPointSet)
        {
            Move(walkPoint);
        }

        Vector3 remainingDistance = transform.position - walkPoint;
        // Within 2 units the point counts as reached, and a new one is picked on the next call.
        if (remainingDistance.magnitude < 2)
        {
            walkPointSet = false;
        }
    }
    public void CallOthers()
    {
        partners = Physics.OverlapBox(transform.position + new Vector3(0, 0.75f, 0), new Vector3(cryRange, cryRange, cryRange), Quaternion.identity, whoAreAllies);
        if (partners != null)
        {
            for (int i = 0; i < partners.Length; i++)
            {
                // Colliders on whoAreAllies layers need an EnemyAI; each one gets the position
                // just stored at the top of Update.
                partners[i].GetComponent<EnemyAI>().CallRespond(playerOldPosition);
            }
        }
    }
    public void CallRespond(Vector3 playerPosition)
    {
        playerOldPosition = playerPosition;
        oldPositionVerified = false;
    }
    void SearchWalkPoint()
    {
        // With walkPointRange 10 at the origin, x and z fall in -10..10 at the current height.
        float randomZ = Random.Range(-walkPointRange, walkPointRange);
        float randomX = Random.Range(-walkPointRange, walkPointRange);
        walkPoint = new Vector3(transform.position.x + randomX, transform.position.y, transform.position.z + randomZ);
        Debug.DrawRay(walkPoint + (Vector3.up * 0.5f), -transform.up, Color.red, 2f);
        // Snaps to the nearest NavMesh point within 5 units; if there is none, the raw point is
        // kept.
        if (NavMesh.SamplePosition(walkPoint, out NavMeshHit hit, 5, NavMesh.AllAreas))
            walkPoint = hit.position;
        NavMeshPath path = new NavMeshPath();
        // If no path is found, Patrolling retries on its next call.
        if (agent.CalculatePath(walkPoint, path))
            walkPointSet = true;

    }
    void ChasePlayer()
    {
        Move(player.position);
        transform.LookAt(player.position + new Vector3(0f, 0.75f, 0f));
    }
    void AttackPlayer()
    {
        LookAtPoint(player.position + new Vector3(0f, 0.75f, 0f));
        // Targeting its own position halts the agent while it fires.
        Move(this.transform.position);
        if (canFire) { isFiring = true; }
        // mustReload overrides canFire; EnemyShoot.reload clears isReloading once the magazine is
        // refilled.
        if (mustReload) { isFiring = false; isReloading = true; }
    }
    void LookAtPoint(Vector3 point)
    {
        transform.LookAt(point);
        neck.LookAt(point);
    }

    void Move(Vector3 destination)
    {
        agent.SetDestination(destination);
    }

    void VerifyOldPosition()
    {
        isFiring = false;
        head.localRotation = Quaternion.Euler(Vector3.zero);
        neck.localRotation = Quaternion.Euler(Vector3.zero);
        Move(playerOldPosition);
        Vector3 remainingDistance = transform.position - playerOldPosition;
        if (remainingDistance.magnitude < 1)
        {
            oldPositionVerified = true;
        }
    }
}
