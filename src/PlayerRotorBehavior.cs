/*
 * Simulates the player's rotor. Input raises a yaw speed that decays every frame, FixedUpdate
 * turns the rotor body by that speed, and updatePos keeps the rotor's parent at a fixed offset
 * from the player, spinning about the player's up axis. Contacts move sparks to the nearest hit
 * point and play a random clip, and the sparks stop once a frame passes without contact. The
 * sound's pitch steps with the speed.
 */
using UnityEngine;

public class PlayerRotorBehavior : MonoBehaviour
{
    [SerializeField]
    private float maxAngularVelocity = 20;

    [SerializeField]
    private float rotorRotateSpeedFactor = 10;

    [SerializeField]
    private PlayerBehavior playerBehavior;

    [SerializeField]
    private ParticleSystem particleSystem;

    [SerializeField]
    private Rigidbody player;

    [SerializeField]
    private Collider physicsCollider;

    [SerializeField]
    private BoxCollider boxCollider;

    [SerializeField]
    private Rigidbody rotorRB;

    [SerializeField]
    private Transform parent;

    public AudioSource audioSource;
    public AudioClip[] audioClipArray;

    public Rigidbody Player => player;
    public PlayerBehavior PlayerBehavior => playerBehavior;

    private Vector3 offset;

    private bool collided;
    private float lastCollisionTime;

    private float currentYRotationSpeed;

    /// <summary>
    /// Speed grows only up to maxAngularVelocity; input 1, factor 10 and deltaTime 0.02 add 0.2 per
    /// call. Negative input lowers it, and Update clamps it back to zero.
    /// </summary>
    public void UpdateInput(float input)
    {
        float delta = input * rotorRotateSpeedFactor * Time.deltaTime;
        currentYRotationSpeed = Mathf.Min(currentYRotationSpeed + delta,
                                          maxAngularVelocity);
    }

    void OnCollisionStay(Collision collision)
    {
        // Get the a point on the wall being collided into.
        Vector3 wallHit = collision.contacts[0].point;
        float minDist = (wallHit - this.transform.position).magnitude;
        foreach (ContactPoint cp in collision.contacts)
        {
            float dist = (cp.point - this.transform.position).magnitude;
            if (dist < minDist)
            {
                wallHit = cp.point;
                minDist = dist;
            }
        }

        // Convert to our local space.  For some reason, the collision
        // points are in world space and not local space.  This next
        // line is a no-op.
        wallHit.y = this.transform.position.y;
        Transform t = boxCollider.GetComponent<Transform>();
        t.InverseTransformPoint(wallHit); // no-op?!

        Debug.DrawRay(this.transform.position, wallHit - this.transform.position, Color.green);

        // Play effects
        this.collided = true;
        // Levelling the point with the rotor keeps the sparks at rotor height and the facing
        // vector horizontal.
        wallHit.y = this.transform.position.y;
        particleSystem.transform.position = wallHit;
        Vector3 facing = this.transform.position - wallHit;
        facing.Normalize();
        particleSystem.transform.rotation = Quaternion.LookRotation(facing);
        particleSystem.Play();

        // Plays random audio Clip
        AudioClip randomClip = audioClipArray[Random.Range( 0, audioClipArray.Length )];
        audioSource.PlayOneShot( randomClip );
    }

    void OnTriggerStay(Collider other)
    {
    }

    /// <summary>
    /// The offset is stored in the player's local frame, so updatePos can rotate it back with the
    /// current rotation; with the player yawed 90° and the parent one unit along world +X, it
    /// becomes (0,0,1).
    /// </summary>
    void Start()
    {
        offset = parent.position - player.position;
        Vector3 r = player.rotation.eulerAngles;
        offset = Quaternion.Inverse(Quaternion.Euler(r)) * offset;

        boxCollider.GetComponent<Rigidbody>().maxAngularVelocity = maxAngularVelocity;

        // Start the rotor sound
        audioSource.Play();
    }

    void FixedUpdate()
    {
        // Apply current done input
        rotorRB.transform.Rotate(0.0f,
                                 currentYRotationSpeed * Time.deltaTime,
                                 0.0f);

        updatePos();
    }

    void Update()
    {
        updatePos();

        // Update collision time.
        if (collided)
        {
            lastCollisionTime = TimeController.Time;
        }

        // Stop sparks after no collisions for one frame.
        if (!collided && TimeController.Time - lastCollisionTime >= Time.deltaTime)
        {
            particleSystem.Stop();
        }
        // OnCollisionStay sets collided during physics steps and it is cleared at the end of every
        // Update, so it reports only contacts since the previous frame.
        collided = false;

        // Decays by a tenth of the input rate, so factor 10 removes 1 per second, and never drops
        // below zero.
        currentYRotationSpeed = Mathf.Max(
            currentYRotationSpeed - (0.1f * rotorRotateSpeedFactor * Time.deltaTime),
            0.0f
        );

        // These bands test the same speed that UpdateInput caps at maxAngularVelocity, so that
        // setting decides which pitches occur; 350 gives 0.5, and anything at or below 1 gives 0.
        if (currentYRotationSpeed > 700)
        {
            audioSource.pitch = 1.0f;
        }
        else if (currentYRotationSpeed > 500)
        {
            audioSource.pitch = 0.6f;
        }
        else if (currentYRotationSpeed > 300)
        {
            audioSource.pitch = 0.5f;
        }
        else if (currentYRotationSpeed > 200)
        {
            audioSource.pitch = 0.4f;
        }
        else if (currentYRotationSpeed > 1)
        {
            audioSource.pitch = 0.2f;
        }
        else
        {
            audioSource.pitch = 0f;
        }
    }

    /// <summary>
    /// Keeps the magnitude of the rotor's angular velocity but points it along the player's up
    /// vector.
    /// </summary>
    private void updatePos()
    {
        // Apply a constraint to try to keep the ball always on orbit around the body
        float mag = rotorRB.angularVelocity.magnitude;
        rotorRB.angularVelocity = player.transform.up * mag;

        // Cause the rotor rigid body to follow the player
        parent.position = player.position + player.rotation * offset;
        parent.rotation = player.rotation;

        transform.rotation = rotorRB.rotation;
    }

    /// <summary>
    /// Inside this method, offset is the parameter, a yaw in degrees added to the rotor's yaw, not
    /// the offset field.
    /// </summary>
    private void onValidHit(RaycastHit hit, float offset)
    {
        // Update collision time.
        this.collided = true;

        particleSystem.transform.position = hit.point;
        Vector3 vec = particleSystem.transform.rotation.eulerAngles;
        vec.y = transform.rotation.eulerAngles.y + offset;
        particleSystem.transform.rotation = Quaternion.Euler(vec);
        particleSystem.Play();
    }
}
