/*
 * Pauses or unpauses every spawned customer by calling the CustomerPauser on each direct child of
 * this transform; every child must carry one.
 */
using UnityEngine;

public class CustomerFactoryPauser : PausableBehavior
{
    public override void Pause()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<CustomerPauser>().Pause();
        }
    }

    public override void Unpause()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<CustomerPauser>().Unpause();
        }
    }
}
