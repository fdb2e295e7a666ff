/*
 * Raises Activated when a player collider enters this trigger, then deactivates its own GameObject
 * so it fires only once until reactivated.
 */
using UnityEngine;

public class AttackHeliActivationBehavior : MonoBehaviour
{
    public delegate void ActivationDel();

    public event ActivationDel Activated;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerColliderBehavior>() != null)
        {
            this.Activated.Invoke();

            // Our job is now complete
            this.gameObject.SetActive(false);
        }
    }
}
