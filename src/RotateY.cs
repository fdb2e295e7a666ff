/*
 * Spins the object about its local Y axis at angularVelocity degrees per second.
 */
using UnityEngine;

public class RotateY : MonoBehaviour
{
    [SerializeField]
    private float angularVelocity;

    private void FixedUpdate()
    {
        transform.Rotate(0.0f, angularVelocity * Time.deltaTime, 0.0f);
    }
}
