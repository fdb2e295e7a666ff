/*
 * Pauses every rigidbody, DestructibleBehavior and collider beneath this object, and turns them
 * back on in Unpause. Each rigidbody's saved state lives in rbPausers and is matched by index to
 * the order GetComponentsInChildren returns. The list built in Start therefore assumes the same
 * child rigidbodies come back in the same order on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestructiblesPauser : PausableBehavior
{
    List<RigidbodyPauser> rbPausers;

    public override void Pause()
    {
        Rigidbody[] rbs = rigidbodies();
        for (int i = 0; i < rbs.Length; i++) 
        {
            // Pause returns the updated pauser, which is stored back at the same index so that
            // Unpause can read it.
            rbPausers[i] = rbPausers[i].Pause(rbs[i]);
        }

        foreach (DestructibleBehavior behavior in behaviors())
        {
            behavior.enabled = false;
        }
        foreach (Collider col in colliders())
        {
            col.enabled = false;
        }
    }

    public override void Unpause()
    {
        Rigidbody[] rbs = rigidbodies();
        for (int i = 0; i < rbs.Length; i++)
        {
            rbPausers[i].Unpause(rbs[i]);
        }

        foreach (DestructibleBehavior behavior in behaviors())
        {
            behavior.enabled = true;
        }
        foreach (Collider col in colliders())
        {
            col.enabled = true;
        }
    }

    private void Start()
    {
        // One pauser is created for each child rigidbody that exists when Start runs.
        rbPausers = new List<RigidbodyPauser>();
        for (int i = 0; i < rigidbodies().Length; i++)
        {
            rbPausers.Add(new RigidbodyPauser());
        }
    }

    private Rigidbody[] rigidbodies()
    {
        return GetComponentsInChildren<Rigidbody>();
    }

    private DestructibleBehavior[] behaviors()
    {
        return GetComponentsInChildren<DestructibleBehavior>();
    }

    private Collider[] colliders()
    {
        return GetComponentsInChildren<Collider>();
    }
}
