/*
 * Orbit camera that, each physics step, places itself behind targetObj at distance. Its yaw is
 * theta plus a look offset, and its pitch comes from vertical look input. It pulls in closer when
 * geometry blocks the view. Horizontal look shifts thetaOffset within plus or minus
 * thetaOffsetMax; without horizontal look the offset eases back to zero at a speed tied to forward
 * movement input.
 */
using UnityEngine;

public class CameraBehavior : MonoBehaviour
{
    [SerializeField]
    private float horSensitivity = 1f;

    [SerializeField]
    private float verSensitivity = 1f;

    [SerializeField]
    private float distance = 10f;

    [SerializeField]
    private GameObject targetObj;

    [SerializeField]
    private float thetaOffsetMax = 45f;

    private float thetaOffset = 0f;

    private CptrInput input;

    public float Distance
    {
        get { return distance; }
    }

    /// <summary>
    /// Base yaw in degrees, written from outside each physics step by CameraTargetBehavior;
    /// thetaOffset is added on top.
    /// </summary>
    public float theta;
    public float pitch;

    private void OnEnable()
    {
        // Input is created once and reused, so re-enabling only turns the Camera and Player maps
        // back on.
        if(input == null)
        {
            input = new CptrInput();
        }
        input.Camera.Enable();
        input.Player.Enable();
    }

    private void OnDisable()
    {
        input.Camera.Disable();
        input.Player.Disable();
    }

    private void FixedUpdate()
    {
        Vector2 rawInput = getInput();
        Vector2 scaledInput = scaleInput(rawInput) * Time.deltaTime;

        Vector3 angles = transform.rotation.eulerAngles;

        // rotate theta offset based on mouse input
        if (scaledInput.x != 0)
        {
            thetaOffset += scaledInput.x;

            if(thetaOffset > thetaOffsetMax)
            {
                thetaOffset = thetaOffsetMax;
            }
            else if (thetaOffset < -thetaOffsetMax)
            {
                thetaOffset = -thetaOffsetMax;
            }
        }
        // otherwise rotate based on straight movement
        else
        {
            // base the speed of the theta opening on the target's movement speed
            // less measured impact when the target is moving slower
            float movementBasedSpeed = 0.2f * horSensitivity * Mathf.Abs(input.Player.Move.ReadValue<Vector2>().y)
                * Time.deltaTime;

            // The decay moves the offset toward zero by movementBasedSpeed and snaps to zero
            // rather than overshoot; e.g. an offset of 0.003 with a speed of 0.004 becomes 0. With
            // no move input the speed is 0 and the offset holds.
            if (thetaOffset < 0)
            {
                thetaOffset = (thetaOffset < -movementBasedSpeed)
                    ? thetaOffset + movementBasedSpeed
                    : 0;
            }
            else
            {
                thetaOffset = (thetaOffset > movementBasedSpeed)
                    ? thetaOffset - movementBasedSpeed
                    : 0;
            }
        }

        angles.y = theta + thetaOffset;
        transform.rotation = Quaternion.Euler(angles);

        // handle pitch input
        if (scaledInput.y != 0)
        {
            float pitchOffset = 20f;
            const float pitchMax = 90f;
            // Pitch is clamped to plus or minus 70 degrees (90 minus 20) and only changes while
            // vertical look input is nonzero.
            float maxLookPitch = pitchMax - pitchOffset;

            float minLookPitch = -maxLookPitch;

            pitch = Mathf.Clamp(pitch + scaledInput.y, minLookPitch, maxLookPitch);
        }

        setPosition();
    }

    private Vector2 getInput()
    {
        return input.Camera.Look.ReadValue<Vector2>();
    }

    /// <summary>
    /// Takes in raw game input and scales it based on sensitivity
    /// </summary>
    private Vector2 scaleInput(Vector2 rawInput)
    {
        rawInput.x *= horSensitivity;
        rawInput.y *= verSensitivity;

        return rawInput;
    }

    private void setPosition()
    {
        // Reads the yaw that FixedUpdate just wrote, so the yaw update must run before this call.
        Quaternion rotation = Quaternion.Euler(pitch, transform.rotation.eulerAngles.y, 0f);

        Vector3 offset = rotation * Vector3.forward;

        const float shortenOffset = 0.5f;

        Debug.DrawRay(targetObj.transform.position, -offset * distance, Color.green);

        // Layer mask 1 only tests layer 0. On a hit the camera sits 0.5 short of it; e.g. a hit at
        // 6 places it 5.5 back instead of at distance.
        if(Physics.Raycast(targetObj.transform.position, -offset, 
            out RaycastHit hitInfo, distance, 1))
        {
            offset *= (hitInfo.distance - shortenOffset);
        }
        else
        {
            offset *= distance;
        }

        transform.rotation = rotation;
        transform.position = targetObj.transform.position - offset;
    }
}
