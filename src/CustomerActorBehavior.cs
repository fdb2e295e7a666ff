/*
 * Pauses the actor's animation by switching off its Animator, and resumes it by switching the
 * Animator back on.
 */
using UnityEngine;

public class CustomerActorBehavior : PausableBehavior
{
    public delegate void CollideDel(Collision collision);
    public event CollideDel Collide;

    public override void Pause()
    {
        GetComponent<Animator>().enabled = false;
    }

    public override void Unpause()
    {
        GetComponent<Animator>().enabled = true;
    }

    void OnCollisionEnter(Collision collision)
    {
    }
}
