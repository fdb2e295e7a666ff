/*
 * Sweeps the yaw of root back and forth between startRotation plus minDeltaRotation and
 * startRotation plus maxDeltaRotation, moving at most rotateSpeed degrees per second.
 */
using UnityEngine;

public class StartMenuCameraBehavior : MonoBehaviour
{
    [SerializeField]
    private Transform root;

    [SerializeField]
    private float rotateSpeed;

    [SerializeField]
    private float minDeltaRotation;

    [SerializeField]
    private float maxDeltaRotation;

    private float startRotation;

    /// <summary>
    /// Starts false, so the first sweep heads toward the lower bound.
    /// </summary>
    private bool positiveDir;

    // Start is called before the first frame update
    void Start()
    {
        startRotation = root.rotation.eulerAngles.y;
    }

    void FixedUpdate()
    {
        float currentRotation = root.rotation.eulerAngles.y;

        float deltaRotation;

        // E.g. a rotateSpeed of 30 with a 0.02 step allows 0.6 degrees per step.
        float maxDelta = rotateSpeed * Time.deltaTime;

        if (positiveDir)
        {
            float deltaToPositive = Angle.SmallestDelta(currentRotation, startRotation + maxDeltaRotation);
            if (maxDelta < deltaToPositive)
            {
                deltaRotation = maxDelta;
            }
            else
            {
                // When the bound is within one step, the last partial step lands on it and the
                // direction flips.
                deltaRotation = deltaToPositive;
                positiveDir = false;
            }
        }
        else
        {
            float deltaToNegative = Angle.SmallestDelta(currentRotation, startRotation + minDeltaRotation);
            if (deltaToNegative < -maxDelta)
            {
                deltaRotation = -maxDelta;
            }
            else
            {
                deltaRotation = deltaToNegative;
                positiveDir = true;
            }
        }

        root.Rotate(0, deltaRotation, 0);
    }
}
