/*
 * Freezes one customer: disables its movement script, the actor's behaviour and its boarding
 * trigger, and suspends the actor's Rigidbody through RigidbodyPauser.
 */
using UnityEngine;

public class CustomerPauser : PausableBehavior
{
    [SerializeField]
    private Rigidbody rb;
    private RigidbodyPauser rbPauser;
    
    public override void Pause()
    {
        GetComponent<CustomerBehavior>().enabled = false;
        // rbPauser is passed by ref so Pause can set it, and Unpause calls into it, so Pause must
        // run first.
        RigidbodyPauser.Pause(ref rbPauser, rb);
        rb.GetComponent<CustomerActorBehavior>().enabled = false;
        rb.GetComponentInChildren<CustomerActorTriggerBehavior>(true).enabled = false;
    }

    public override void Unpause()
    {
        GetComponent<CustomerBehavior>().enabled = true;
        rbPauser.Unpause(rb);
        rb.GetComponent<CustomerActorBehavior>().enabled = true;
        rb.GetComponentInChildren<CustomerActorTriggerBehavior>(true).enabled = true;
    }
}
