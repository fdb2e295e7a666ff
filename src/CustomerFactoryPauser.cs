using UnityEngine;

/// <summary>
/// Assumes every direct child carries a CustomerPauser.
/// </summary>
public class CustomerFactoryPauser : PausableBehavior
{
    public override void Pause()
    {
        foreach (var child in transform)
        {
            ((Transform)child).GetComponent<CustomerPauser>().Pause();
        }
    }

    public override void Unpause()
    {
        foreach (var child in transform)
        {
            ((Transform)child).GetComponent<CustomerPauser>().Unpause();
        }
    }
}
