/*
 * Consumes a boost pickup on contact: when a player collider overlaps it and the player's boost
 * accepts the collectable, Destroyed is raised with this instance.
 */
using UnityEngine;

public class BoostCollectableBehavior : MonoBehaviour
{
    public delegate void DestroyedDel(BoostCollectableBehavior boost);
    public event DestroyedDel Destroyed;

    // whenever a hit occurs, collect it
    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerColliderBehavior>() is PlayerColliderBehavior player
            && player.PlayerBoost.ConsumeBoostCollectable())
        {
            Destroyed(this);
        }
    }
}
