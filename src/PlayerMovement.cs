using UnityEngine;

/// <summary>
/// Moves a Rigidbody player: reads input in Update and applies it in FixedUpdate, skipping all
/// movement while Status reports death.
/// </summary>
public class PlayerMovement : MonoBehaviour
{

    //player components
    private PlayerInputs inputs;
    private Rigidbody rb;
    private Animator anim;
    private Status status;
    public bool onLadder;
    private bool Grounded;

    [Range(-5, 0)] [SerializeField] private float GroundedOffset = -0.14f;

    [Range(0, 5)] [SerializeField] private float GroundedRadius = 0.28f;
    // A mask determining what is ground to the character
    [SerializeField] private LayerMask GroundLayers;

    //moving parameters

    [Header("Movement")] [Range(0, 100)] [SerializeField] private float walkSpeed = 3f;

    [Range(0, 100)] [SerializeField] private float sprintSpeed = 6f;

    [SerializeField] private bool isSprinting = false;

    //parameters used to movement
    private float speed;
    private Vector3 velocity = Vector3.zero;

    [Range(0, 5000)] [SerializeField] private float thrusterForce = 1000f;
    private Vector3 thrusterVelocity = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        inputs = GetComponent<PlayerInputs>();
        rb = GetComponent<Rigidbody>();
        status = GetComponent<Status>();
    }

    // Update is called once per frame
    void Update()
    {
        // Gravity is off on a ladder and while grounded, so the body neither slides down the
        // ladder nor drifts on slopes; it uses the grounded state of the previous frame because
        // the check runs after.
        rb.useGravity = !(onLadder) && !(Grounded);
        GroundedCheck();
        //Calculate movement velocity as a 3D vector 
        float _xMovement = inputs.movement.x;
        float _zMovement = inputs.movement.y;
        Vector3 _movementHorizontale = transform.right * _xMovement;
        // On a ladder, forward input becomes upward motion instead of forward motion.
        Vector3 _movementVertical = (onLadder) ? transform.up * _zMovement : Vector3.zero;
        // Forward motion is dropped only while on a ladder and in the air; once grounded at the
        // ladder foot the player can walk off again.
        Vector3 _movementVerticalStack =
            ((onLadder && !(Grounded)) ? Vector3.zero : transform.forward * _zMovement);

        // Sprinting needs forward or backward input and no firing; the test uses the world z of
        // the vector, so it also depends on which way the body faces.
        isSprinting = (inputs.sprint && !inputs.fire && !inputs.fireAuto && _movementVerticalStack.z !=0);
        speed = (isSprinting) ? sprintSpeed : walkSpeed;

        //final movement value
        velocity = (_movementHorizontale + _movementVerticalStack + _movementVertical).normalized * speed;

        //jump and thruster
        if (inputs.jump && Grounded)
        {
            thrusterVelocity = transform.up * thrusterForce;
        }
        else
        {
            thrusterVelocity = Vector3.zero;
        }

        //animation check parameters
        anim.SetBool("sprint",(isSprinting && Grounded));
    }

    private void GroundedCheck()
    {
        // set sphere position, with offset
        Vector3 spherePosition = new Vector3(transform.position.x, transform.position.y - GroundedOffset,
            transform.position.z);
        // The sphere centre is the position minus GroundedOffset, so the default -0.14 raises it
        // 0.14 above the pivot; triggers are ignored so ladder volumes do not count as ground.
        Grounded = Physics.CheckSphere(spherePosition, GroundedRadius, GroundLayers, QueryTriggerInteraction.Ignore);
    }

    private void FixedUpdate()
    {
        if (!(status.isDead))
        {
            PerformMovement();
        }
    }

    //Perform all movement according to the update method check
    private void PerformMovement()
    {
        //perfmorm movement
        if (velocity != Vector3.zero)
        {
            rb.MovePosition(rb.position + velocity * Time.fixedDeltaTime);
        }
        //perform thruster
        if (thrusterVelocity != Vector3.zero)
        {
            // The impulse is applied once, then jump and the thruster are cleared so holding the
            // key does not stack jumps.
            rb.AddForce(thrusterVelocity, ForceMode.Impulse);
            inputs.jump = false;
            thrusterVelocity = Vector3.zero;
        }
    }
}
