/*
 * Holds a rigidbody frozen in place until a hard enough collision breaks it loose. After that it
 * moves freely. It returns to its spawn pose once it is at least 100 units from the player's
 * helicopter.
 */
using UnityEngine;

public class DestructibleBehavior : MonoBehaviour
{
    [SerializeField]
    private bool Attached = true;
    [SerializeField]
    private PlayerColliderBehavior player;
    [SerializeField]
    private float DetatchForce = 10;
    private Vector3 spawnPoint;
    private Quaternion spawnRotation;

    private void Start()
    {
        var r = GetComponent<Rigidbody>();
        if (Attached)
        {
            r.constraints = RigidbodyConstraints.FreezeAll;
        }
        spawnPoint = r.position;
        // The spawn pose is captured once, and reset restores it each time.
        spawnRotation = r.rotation;
    }

    private void FixedUpdate()
    {
        if (!Attached)
        {
            // Comparing squared lengths gives the same result as a distance of 100 or more,
            // without taking a square root.
            if ((transform.position - player.Heli.position).sqrMagnitude >= 100 * 100)
            {
                reset();
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (Attached)
        {
            // Impulse divided by the fixed step gives the average force over one step; for
            // example, an impulse of 0.5 at a 0.02 step gives 25, which passes the default
            // threshold of 10.
            if (collision.impulse.magnitude / Time.fixedDeltaTime >= DetatchForce)
            {
                Attached = false;
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            }
        }
    }

    private void reset()
    {
        Attached = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        transform.position = spawnPoint;
        transform.rotation = spawnRotation;
    }
}
