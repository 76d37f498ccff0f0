using UnityEngine;

/// <summary>
/// Turns the body by yaw through the Rigidbody and pitches the Neck transform, using the slower
/// scope speed while aiming.
/// </summary>
public class PlayerRotation : MonoBehaviour
{
    //player components
    private Status status;
    private PlayerShoot shootScript;
    
    
    //parameters used to movement
    private Vector3 rotation = Vector3.zero;
    private float headRotation = 0;
    private float rotationSpeed = 0;
    [Range(10, 100)] [SerializeField] private float headRotationLimit = 45f;
    [Range(0, 10)] [SerializeField] private float lookSpeed;
    [Range(0, 10)] [SerializeField] private float scopeSpeed;

    //rotation of the body and head
    [SerializeField] private Transform Neck;

    //player components
    private PlayerInputs inputs;
    private Rigidbody rb;
    private float currentHeadRotation = 0f;
    
    // Start is called before the first frame update
    void Start()
    {
        inputs = GetComponent<PlayerInputs>();
        rb = GetComponent<Rigidbody>();
        status = GetComponent<Status>();
        shootScript = GetComponent<PlayerShoot>();
    }
       
    // Update is called once per frame
    void Update()
    {
        float _yRotation = inputs.rotation.x;
        float _xRotation = inputs.rotation.y;
        //calcultate the rotation vector and heaserotation
        rotationSpeed = (shootScript.isAiming) ? scopeSpeed : lookSpeed;
        // The look delta is scaled by speed but not by time; each Update's delta adds up until the
        // next FixedUpdate applies it once.
        rotation += new Vector3(0, _yRotation, 0) * rotationSpeed;
        headRotation += _xRotation * rotationSpeed;
    }
    private void FixedUpdate()
    {
        if (!(status.isDead))
        {
            PerformRotation();
        }
    }
    //Perform all movement according to the update method check
    private void PerformRotation()
    {
        //perform rotation
        rb.MoveRotation(rb.rotation * Quaternion.Euler(rotation));
        currentHeadRotation += headRotation;
        // Pitch is clamped to plus or minus headRotationLimit, 45 degrees by default; the sign is
        // inverted when written to the neck.
        currentHeadRotation = Mathf.Clamp(currentHeadRotation, -headRotationLimit, headRotationLimit);
        Neck.localEulerAngles = new Vector3(-currentHeadRotation, 0, 0);
        rotation = Vector3.zero;
        headRotation = 0;
    }

    /// <summary>
    /// Recoil raises pitch by the full amount and adds a random yaw between -recoil and recoil,
    /// which the next FixedUpdate applies.
    /// </summary>
    public void ShootRecoil(float recoil)
    {
        currentHeadRotation += recoil;
        rotation += new Vector3(0, Random.Range(-recoil, recoil));
    }
}
