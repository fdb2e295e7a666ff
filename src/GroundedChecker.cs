/*
 * On each physics step, casts a short ray downward from just above the bottom of the collider's
 * bounds and exposes whether it hit anything as IsGrounded.
 */
using UnityEngine;

public class GroundedChecker : MonoBehaviour
{
    [SerializeField]
    private Collider coll;
    /// <summary>
    /// This value is overwritten on every physics step.
    /// </summary>
    [SerializeField]
    private bool isGrounded;
    public bool IsGrounded { get { return isGrounded; } }

    private void FixedUpdate()
    {
        var extra = 0.1f;
        var dir = Vector3.down;
        // The ray starts 0.01 above the lowest point of the bounds, so with a length of 0.1 it
        // reaches 0.09 below the collider.
        var start = this.coll.bounds.center + new Vector3(0.0f, 0.01f - this.coll.bounds.extents.y, 0.0f);
        Debug.DrawRay(start, dir * extra, Color.green);
        // The mask skips the Ignore Raycast layer, and trigger colliders are ignored.
        if (Physics.Raycast(start, dir, extra, ~Physics.IgnoreRaycastLayer, QueryTriggerInteraction.Ignore))
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }
}
