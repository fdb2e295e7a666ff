using UnityEngine;

public class AttackHeliAggroBehavior : MonoBehaviour
{
    public delegate void AggroedDel();

    public event AggroedDel Aggroed;

    /// <summary>
    /// Aggro needs the player both inside the trigger and above this object; it fires once and then
    /// the object turns itself off.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        // If we come in contact with player, we're done.
        if (other.GetComponent<PlayerColliderBehavior>() != null &&
            other.transform.position.y >
                this.transform.position.y)
        {
            Aggroed.Invoke();

            // Our job is now complete
            this.gameObject.SetActive(false);
        }
    }
}
