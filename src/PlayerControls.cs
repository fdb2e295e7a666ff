/*
 * Turns input from the generated input actions into forces and rotation for the helicopter
 * rigidbody on each physics step. FixedUpdate reads Move, Propel and Boost, clamps propel to
 * non-negative, scales each axis by its acceleration setting and passes propel to the rotor.
 * calcPhysics then steers yaw and pitch, pushes forward and boosts while airborne, and lifts
 * against gravity. Thrust in both directions fades with height. Boost drains fuel from the
 * PlayerBoostBehavior on this object and drives the two boost particle systems.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerControls : MonoBehaviour
{
    [SerializeField]
    private PlayerRotorBehavior rotorBehavior;

    [SerializeField]
    private ParticleSystem boostL;
    [SerializeField]
    private ParticleSystem boostR;

    [SerializeField]
    private Rigidbody rb;

    [SerializeField]
    private float forwardAcceleration = 1.0f;

    [SerializeField]
    private float backwardAcceleration = 1.0f;

    [SerializeField]
    private float boostAcceleration = 1.0f;

    [SerializeField]
    private float ascendAcceleration = 1.0f;

    [SerializeField]
    private float rotateAcceleration = 1.0f;

    [SerializeField]
    private float rotateSpeedMax = 1.0f;

    [SerializeField]
    private float maxHeight = 100.0f;

    [SerializeField]
    private float rotateSpeedFactorMin = 0.5f;

    [SerializeField]
    private float rotateSpeedFactorMaxVerticalVelocity = 10.0f;

    [SerializeField]
    private float verticalSpeedContributionScalar = 0.5f;

    [SerializeField]
    private float horizontalHeightFactorMin = 0.25f;

    [SerializeField]
    private float verticalHeightFactorMin = 0.5f;

    [SerializeField]
    private float maxPitchAngle = 15.0f;

    [SerializeField]
    private float pitchRotationSpeed = 15.0f;

    private CptrInput input;

    HeliInput currentInput;

    public Rigidbody Heli { get => rb; }

    public void Move(InputAction.CallbackContext context)
    {

    }

    public void OnMove(InputAction.CallbackContext ctx)
    {
        // Reads the Move action directly rather than ctx, and only logs it; FixedUpdate polls the
        // actions itself.
        Vector2 inputDelta = input.Player.Move.ReadValue<Vector2>();
        Debug.Log("OnMove " + inputDelta);
    }

    public void OnLook(InputAction.CallbackContext ctx)
    {
        
    }

    public void OnFire(InputAction.CallbackContext ctx)
    {

    }

    void OnEnable()
    {
        // input is created on the first enable and reused, so disabling and re-enabling switch the
        // same action map.
        if (input == null)
        {
            input = new CptrInput();
        }
        input.Player.Enable();
    }

    void OnDisable()
    {
        input.Player.Disable();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void FixedUpdate()
    {
        HeliInput sanitizedInput = getSanitizedInput();
        HeliInput weightedInput = scaleInput(sanitizedInput);

        rotorBehavior.UpdateInput(sanitizedInput.Vertical);

        calcPhysics(sanitizedInput, weightedInput);
    }

    private struct HeliInput
    {
        public float Forward;
        public float Rotation;
        public float Vertical;
        public float Boost;
    }

    private HeliInput getRawInput()
    {
        HeliInput ret = new HeliInput();

        Vector2 inputDelta = input.Player.Move.ReadValue<Vector2>();
        ret.Forward = inputDelta.y;
        ret.Rotation = inputDelta.x;
        ret.Vertical = input.Player.Propel.ReadValue<float>();
        ret.Boost = input.Player.Boost.ReadValue<float>();

        return ret;
    }

    private HeliInput sanitizeInput(HeliInput rawInput)
    {
        // Negative propel becomes 0, so the helicopter never pushes down and descends only by
        // easing off lift.
        rawInput.Vertical = Mathf.Max(0, rawInput.Vertical);
        return rawInput;
    }

    private HeliInput getSanitizedInput()
    {
        return sanitizeInput(getRawInput());
    }

    private HeliInput scaleInput(HeliInput sanitizedInput)
    {
        // Only positive forward input uses forwardAcceleration; zero and negative input use
        // backwardAcceleration.
        if (sanitizedInput.Forward > 0)
        {
            sanitizedInput.Forward *= forwardAcceleration;
        }
        else
        {
            sanitizedInput.Forward *= backwardAcceleration;
        }
        sanitizedInput.Vertical *= ascendAcceleration;
        sanitizedInput.Boost *= boostAcceleration;
        return sanitizedInput;
    }

    private void calcPhysics(HeliInput sanitizedInput, HeliInput weightedInput)
    {
        // Pitch follows the unscaled forward input, so full forward always aims at maxPitchAngle.
        float rotationDeltaX = sanitizedInput.Forward;

        calcRotation(weightedInput.Rotation, rotationDeltaX);

        float heightFactor = calcHeightFactor();

        // On the ground there is no horizontal push and the boost particles stop, though the lift
        // below still applies.
        if (!GetComponentInChildren<GroundedChecker>().IsGrounded)
        {
            float horizHeightFactor = calcHorizontalHeightFactor(heightFactor);

            // Only yaw is kept, so forward thrust stays level whatever the pitch.
            Vector3 rot = rb.rotation.eulerAngles;
            rot.x = 0;
            rot.z = 0;

            float movePower = weightedInput.Forward;
            // Climbing speeds up forward thrust: vertical speed 4 with a scalar of 0.5 gives a
            // factor of 3, and falling adds nothing.
            float speedModifier = 1 + (Mathf.Max(0, rb.velocity.y) * verticalSpeedContributionScalar);

            float powerFactor = movePower * speedModifier * horizHeightFactor;
            float boostPower = weightedInput.Boost;

            // Burn is asked for the raw boost input times 0.1 for each second of this step.
            // Dividing the amount actually burned by 0.1 times the step time gives back the raw
            // input when fuel suffices, less when the tank runs dry mid-step, and 0 when it is
            // empty. Example: raw boost 1 with 0.4 of the step's need left gives 0.4.
            float boostPercent = GetComponent<PlayerBoostBehavior>().Burn((boostPower / this.boostAcceleration) * 0.1f * Time.deltaTime) / (0.1f * Time.deltaTime);
            boostPower *= boostPercent;
            if (boostPower > 0.0f)
            {
                if (!boostL.isPlaying)
                {
                    boostL.Play();
                    boostR.Play();
                }
            }
            else
            {
                boostL.Stop();
                boostR.Stop();
            }

            // Multiplying by mass makes the settings act as accelerations rather than forces.
            float totalPower = (powerFactor + boostPower) * rb.mass;

            Vector3 force = Quaternion.Euler(rot) * new Vector3(0, 0, totalPower);

            rb.AddForce(force);
        }
        else
        {
            boostL.Stop();
            boostR.Stop();
        }

        // gravity.y is negative, so each unit of propel adds gravity's size on top of
        // ascendAcceleration. Example: propel 1, ascendAcceleration 1 and gravity -9.81 give 10.81
        // before the height factor, while propel 0 gives no lift.
        float verticalPower = weightedInput.Vertical - (sanitizedInput.Vertical * Physics.gravity.y);

        float verticalHeightFactor = calcVerticalHeightFactor(heightFactor);

        verticalPower *= verticalHeightFactor;
        rb.AddForce(new Vector3(0, verticalPower * rb.mass, 0));
    }

    private void calcRotation(float rawInputRotationY, float rotationDeltaX)
    {
        
        Vector3 vel = rb.velocity;
        vel.y *= 2;
        // Vertical speed counts double here. The factor runs from 1 when still down to
        // rotateSpeedFactorMin at rotateSpeedFactorMaxVerticalVelocity or faster; with min 0.5 and
        // val 0.4 it is 0.8. It slows both the target yaw rate and how fast that rate is reached.
        float val = Mathf.Clamp(vel.magnitude / rotateSpeedFactorMaxVerticalVelocity, 0, 1);
        float rotateSpeedFactor = rotateSpeedFactorMin + (1.0f - rotateSpeedFactorMin) * (1 - val);

        float rotationModifier = rawInputRotationY * rotateSpeedMax * rotateSpeedFactor;

        float maxDelta = rotateAcceleration * Time.deltaTime * rotateSpeedFactor;

        Vector3 angularVel = rb.angularVelocity;
        // The yaw rate moves toward its target by at most maxDelta per step. Spin about x and z is
        // zeroed, so the body only turns about y.
        angularVel.y = calcRotationFromDesired(maxDelta, rotationModifier, angularVel.y);

        angularVel.x = 0;
        angularVel.z = 0;

        float rotationX = rb.rotation.eulerAngles.x;

        // The target is rotationDeltaX times maxPitchAngle. The remaining difference, divided by
        // twice maxPitchAngle and scaled by pitchRotationSpeed and the step time, is added, so the
        // tilt slows as it nears the target.
        float desiredRotationX = Angle.SmallestDelta(rotationX, (rotationDeltaX * maxPitchAngle));

        float d = desiredRotationX / (maxPitchAngle * 2.0f);
        rotationX += d * pitchRotationSpeed * Time.deltaTime;
        // Pitch is measured as an angle around 0 and clamped to plus or minus maxPitchAngle, with
        // roll forced to 0 below.
        float clampedRot = Angle.SmallestDelta(0, rotationX);
        if (clampedRot > maxPitchAngle)
        {
            rotationX = maxPitchAngle;
        }
        else if (clampedRot < -maxPitchAngle)
        {
            rotationX = -maxPitchAngle;
        }

        rb.rotation = Quaternion.Euler(rotationX, rb.rotation.eulerAngles.y, 0.0f);

        rb.angularVelocity = angularVel;
    }

    /// <summary>
    /// The factor is 1 at height 0 and falls linearly to 0 at maxHeight and above; height 25 with
    /// maxHeight 100 gives 0.75. Below 0 the Min caps it at 1.
    /// </summary>
    private float calcHeightFactor()
    {
        float heightFactor;

        float curHeight = rb.position.y;

        if (curHeight >= maxHeight)
        {
            heightFactor = 0.0f;
        }
        else
        {
            heightFactor = Mathf.Min(1.0f, (1.0f - (curHeight / maxHeight)));
        }

        return heightFactor;
    }

    /// <summary>
    /// Maps a 0..1 factor onto minRes..1, so thrust never fades below minRes. Example: factor 0.75
    /// with minRes 0.25 gives 0.8125.
    /// </summary>
    private float calcWeightedHeightFactor(float heightFactor, float minRes)
    {
        heightFactor = minRes + (1.0f - minRes) * heightFactor;
        return heightFactor;
    }

    private float calcHorizontalHeightFactor(float heightFactor)
    {
        return calcWeightedHeightFactor(heightFactor, horizontalHeightFactorMin);
    }

    private float calcVerticalHeightFactor(float heightFactor)
    {
        return calcWeightedHeightFactor(heightFactor, verticalHeightFactorMin);
    }

    /// <summary>
    /// Brakes by maxDelta a yaw rate that is beyond ten times maxDelta in either direction.
    /// Otherwise it keeps the rate when the angle difference is within maxDelta, or steps it toward
    /// angleDif through calcRotationFromDesired. Each branch logs its result.
    /// </summary>
    private float calcCorrectedRotation(float maxDelta, float currentVel, float currentAngle)
    {
        float deltaFactor = 10.0f;
        float maxDest = maxDelta * deltaFactor;
        if (currentVel < -maxDest)
        {
            Debug.Log("Low         " + (currentVel + maxDelta) + " \t" + currentVel + " \t" + currentAngle);
            return currentVel + maxDelta;
        }
        else if (currentVel > maxDest)
        {
            Debug.Log("High        " + (currentVel - maxDelta) + " \t" + currentVel + " \t" + currentAngle);
            return currentVel - maxDelta;
        }

        float angleDif = Angle.SmallestDelta(currentAngle, 0);

        if (Mathf.Abs(angleDif) < maxDelta)
        {
            Debug.Log("No change   " + (currentVel) + " \t" + currentVel + " \t" + currentAngle);
            return currentVel;
        }

        Debug.Log("FromDesired " + calcRotationFromDesired(maxDelta, angleDif, currentVel) + " \t" + currentVel + " \t" + currentAngle);
        return calcRotationFromDesired(maxDelta, angleDif, currentVel);
    }

    /// <summary>
    /// Steps currentVel toward desiredVel by at most maxDelta, snapping to it when closer than
    /// that. Example: with maxDelta 0.2 and desired 1, current 0.5 gives 0.7 and current 0.9 gives
    /// 1.
    /// </summary>
    private float calcRotationFromDesired(float maxDelta, float desiredVel, float currentVel)
    {
        float dif = desiredVel - currentVel;

        if (dif < 0)
        {
            if (dif > -maxDelta) currentVel = desiredVel;
            else currentVel -= maxDelta;
        }
        else if (dif > 0)
        {
            if (dif < maxDelta) currentVel = desiredVel;
            else currentVel += maxDelta;
        }

        return currentVel;
    }
}
