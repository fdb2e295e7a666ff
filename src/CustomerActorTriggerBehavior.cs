/*
 * Re-raises each trigger-stay contact with another collider as the Collide event.
 */
using UnityEngine;

public class CustomerActorTriggerBehavior : MonoBehaviour
{
    public delegate void CollideDel(Collider collider);
    public event CollideDel Collide;

    void OnTriggerStay(Collider other)
    {
        Collide(other);
    }
}
