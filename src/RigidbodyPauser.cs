using UnityEngine;

/// <summary>
/// Holds both velocities, because making the body kinematic stops its simulated motion.
/// </summary>
public struct RigidbodyPauser
{
    private Vector3 velocity;
    private Vector3 angularVelocity;

    /// <summary>
    /// Pass by ref, otherwise the saved velocities are lost on a copy.
    /// </summary>
    public static void Pause(ref RigidbodyPauser rbPauser, Rigidbody rb)
    {
        rbPauser = rbPauser.Pause(rb);
    }

    public RigidbodyPauser Pause(Rigidbody rb)
    {
        velocity = rb.velocity;
        angularVelocity = rb.angularVelocity;
        rb.isKinematic = true;
        return this;
    }

    public void Unpause(Rigidbody rb)
    {
        // isKinematic is cleared first, because a kinematic body ignores the velocities written to it.
        rb.isKinematic = false;
        rb.velocity = velocity;
        rb.angularVelocity = angularVelocity;
    }
}
