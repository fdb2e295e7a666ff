/*
 * Drives a ground vehicle along its own heading. Start sets an initial velocity, and each physics
 * step adds a horizontal force scaled by mass. The vehicle raises Destroyed when it comes near
 * End, drops below -10 or outlives despawnTime. Init sets the start time and a layer, which
 * switches to "Ground Vehicle" once inactiveDuration has passed. Hitting the player or its rotor
 * knocks the player upward and stuns them for 2 seconds.
 */
using UnityEngine;

public class GroundVehicleBehavior : PausableBehavior
{
    [SerializeField] private float acceleration = 10;
    [SerializeField] private float initialVelocity = 10;
    [SerializeField] private float forceScalar = 1;
    [SerializeField] private float despawnTime = 25;
    [SerializeField] private float inactiveDuration = 1.0f;
    private RigidbodyPauser rbPauser;

    public delegate void DestroyedDel(GroundVehicleBehavior vehicle);

    public event DestroyedDel Destroyed;
    private float startTime;
    public Vector3 End;

    public bool IsRespawnable()
    {
        // The respawn threshold of -5 sits above the -10 drop that triggers Destroyed.
        return transform.position.y < -5;
    }

    public override void Pause()
    {
        // The static overload writes the paused state back into rbPauser, so Unpause can restore
        // it.
        RigidbodyPauser.Pause(ref rbPauser, GetComponent<Rigidbody>());
        enabled = false;
    }

    public override void Unpause()
    {
        rbPauser.Unpause(GetComponent<Rigidbody>());
        enabled = true;
    }

    public void Init(Vector3 LineEnd)
    {
        startTime = TimeController.Time;
        End = LineEnd;
        gameObject.layer = LayerMask.NameToLayer("Strictly Default Collide");
    }

    private void Start()
    {
        GetComponent<Rigidbody>().velocity = transform.rotation * new Vector3(0, 0, initialVelocity);
    }

    private void FixedUpdate()
    {
        float lifeTime = TimeController.Time - startTime;
        // Once inactiveDuration has passed, the layer is set again on every step.
        if (lifeTime >= inactiveDuration)
        {
            gameObject.layer = LayerMask.NameToLayer("Ground Vehicle");
        }

        Rigidbody rb = GetComponent<Rigidbody>();
        // Coming within 2 units of End raises Destroyed, but the checks below still run. The same
        // step can therefore raise it again or still apply force.
        if (Vector3.Distance(rb.position, End) <= 2)
        {
            if (Destroyed != null)
            {
                Destroyed(this);
            }
        }
        if (rb.position.y < -10 || lifeTime >= despawnTime)
        {
            if (Destroyed != null)
            {
                Destroyed(this);
            }
        }
        else
        {
            Vector3 direction = rb.rotation * Vector3.forward;
            // Zeroing y keeps the push horizontal even when the body is tilted; for example,
            // heading (0.6, 0.8, 0) becomes (1, 0, 0), and with acceleration 10 and mass 2 that is
            // a force of 20.
            direction.y = 0;
            direction = direction.normalized * acceleration * rb.mass;
            rb.AddForce(direction);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        PlayerColliderBehavior collider = collision.gameObject.GetComponentInChildren<PlayerColliderBehavior>();
        if (collider != null)
        {
            PlayerBehavior player = collider.PlayerBehavior;
            player.Impact(GetComponent<Rigidbody>(), new Vector3(0, forceScalar, 0));
            player.Stun(2);
        }
        else
        {
            // The rotor is checked only when the hit object has no PlayerColliderBehavior in its
            // children.
            PlayerRotorBehavior rotor = collision.gameObject.GetComponent<PlayerRotorBehavior>();
            if (rotor != null)
            {
                PlayerBehavior player = rotor.PlayerBehavior;
                player.Impact(GetComponent<Rigidbody>(), new Vector3(0, forceScalar, 0));
                player.Stun(2);
            }
        }
    }
}
