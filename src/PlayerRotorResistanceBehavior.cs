using UnityEngine;

/// <summary>
/// Pushes the helicopter away from walls touching the rotor, so the rotor's reach acts like a soft
/// bumper.
/// </summary>
public class PlayerRotorResistanceBehavior : MonoBehaviour
{
    [SerializeField]
    private float forceScalar = 0.1f;

    [SerializeField]
    private Rigidbody heli;

    void OnCollisionStay(Collision collision)
    {
        // The point where we will consider to be semi-colliding with the rotor.
        Vector3 impact = Vector3.zero;

        // Number of points within the area of a sphere around our rotor.
        int points = 0;
        // Contacts within the box's half-width on x count as touching the rotor; others are
        // ignored.
        float dist = this.GetComponent<BoxCollider>().bounds.extents.x;

        foreach (ContactPoint cp in collision.contacts)
        {
            float d = (cp.point - this.transform.position).magnitude;
            if (d <= dist)
            {
                impact += cp.point;
                points++;
            }
        }

        // Get the average of the hit locations.
        if (points > 0)
        {
            impact /= points;

            // Keep the impact point level with the rotor.
            impact.y = this.transform.position.y;

            Vector3 holdVector = this.transform.position - impact;
            // The push grows with the cube of how deep the wall is inside that radius; e.g. radius
            // 2 and impact 1.5 away gives 0.5³ = 0.125 before scaling. The division turns the
            // vector into a unit direction; an impact exactly at the centre would divide by zero.
            holdVector *= Mathf.Pow(dist - holdVector.magnitude, 3)
                        / holdVector.magnitude;
            // Scaling by mass keeps the push independent of the helicopter's weight.
            holdVector *= this.forceScalar * this.heli.mass * Time.deltaTime;
            Debug.DrawRay(this.transform.position,
                        impact - this.transform.position,
                        Color.red);
            this.heli.AddForce(holdVector);
        }
    }

    void OnCollisionEnter(Collision collision)
    {

    }

    void OnCollisionExit(Collision collision)
    {

    }
}
