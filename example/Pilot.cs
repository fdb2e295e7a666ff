/*
 * Drives the helicopter only by setting gamepad controls frame by frame, as a player would. FlyTo
 * calls Steer and then advances one host frame, repeating until it lands near the target, until
 * done() holds, or until time runs out. Steer reads the rigidbody's position, velocity and yaw to
 * set the stick and propel trigger. Release zeroes every control afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Flies the player's helicopter through the input device only: stick, propel trigger and boost
/// trigger, as a person with a gamepad would, reading the helicopter's state to steer.
/// </summary>
public static class Pilot
{
    public const string Stick = "<Gamepad>/leftStick", Propel = "<Gamepad>/rightTrigger", Boost = "<Gamepad>/leftTrigger";
    const float Ascend = 6, MaxHeight = 100, Cruise = 8;

    public static Rigidbody Heli => Host.Find<PlayerControls>().Heli;
    public static bool Grounded => Host.Find<GroundedChecker>().IsGrounded;

    /// <summary>Takes off, flies to the target and lands on it; true once grounded there, or once done() holds.</summary>
    public static bool FlyTo(Vector3 target, float seconds = 40, Func<bool> done = null)
    {
        bool airborne = false;
        try
        {
            // The frame budget is seconds divided by the physics step; 40 seconds at 0.02 gives
            // 2000 frames.
            for (int frame = 0; frame < seconds / Time.fixedDeltaTime; frame++)
            {
                Steer(target);
                Host.Frame();
                if (done != null && done()) return true;
                // The helicopter must have left the ground first, so a start already grounded near
                // the target does not count as a landing.
                airborne |= !Grounded;
                Vector3 to = target - Heli.position;
                to.y = 0;
                if (done == null && airborne && Grounded && to.magnitude < 3) return true;
            }
            return false;
        }
        finally { Release(); }
    }

    /// <summary>Lands beside the customer and waits for it to run over and board.</summary>
    public static bool Pickup(CustomerBehavior customer)
    {
        Vector3 pickup = customer.transform.position, from = Heli.position;
        // Aims 4 units from the customer on the helicopter's side, so it lands beside them rather
        // than on top.
        Vector3 side = new Vector3(from.x - pickup.x, 0, from.z - pickup.z).normalized * 4;
        FlyTo(pickup + side, 60);
        // Boarding is judged by the customer object becoming inactive, waiting at most 500 frames.
        for (int i = 0; i < 500 && customer.gameObject.activeSelf; i++) Host.Frame();
        return !customer.gameObject.activeSelf;
    }

    public static void Release()
    {
        InputDevices.Set(Stick, Vector2.zero);
        InputDevices.Set(Propel, 0f);
        InputDevices.Set(Boost, 0f);
    }

    static void Steer(Vector3 target)
    {
        Rigidbody rb = Heli;
        Vector3 p = rb.position, v = rb.velocity, to = target - p;
        to.y = 0;
        Vector3 flat = new Vector3(v.x, 0, v.z);
        float dist = to.magnitude, yaw = rb.rotation.eulerAngles.y;
        Vector3 forward = Quaternion.Euler(0, yaw, 0) * Vector3.forward;
        float along = Vector3.Dot(to, forward), speed = Vector3.Dot(flat, forward);
        bool landing = dist < 3 && flat.magnitude < 1.5f;

        float turn = 0, push;
        if (dist > 3)
        {
            // Delta runs from the current yaw to the bearing of the target; the stick turns fully
            // at 30 degrees.
            float delta = Angle.SmallestDelta(yaw, (float)(Math.Atan2(to.x, to.z) * Mathf.Rad2Deg));
            turn = Mathf.Clamp(delta / 30, -1, 1);
            // Only pushes forward when within 25 degrees; for example, at a distance of 5 it wants
            // a speed of 3.5, capped at 10.
            float wish = Math.Abs(delta) < 25 ? Mathf.Min(10, dist * 0.7f) : 0;
            push = Mathf.Clamp((wish - speed) * 0.4f, -1, 1);
        }
        else push = Mathf.Clamp((Mathf.Clamp(along, -2, 2) * 0.8f - speed) * 0.5f, -1, 1);

        // Cruises higher the farther away it is; at a distance of 10 the aim is 4.5 above the
        // target. While landing it aims 1 below the target so it keeps descending.
        float altitude = landing ? target.y - 1 : target.y + Mathf.Min(Cruise, 1 + dist * 0.35f);
        float heightFactor = 0.5f + 0.5f * (1 - p.y / MaxHeight);
        // At ground level heightFactor is 1, so hover is 9.81/15.81, about 0.62.
        float hover = 9.81f / ((Ascend + 9.81f) * heightFactor);
        float climb = Mathf.Clamp(altitude - p.y, -1.5f, 3);
        InputDevices.Set(Stick, new Vector2(turn, push));
        // The trigger is hover plus a correction for the climb still wanted minus the current
        // vertical speed.
        InputDevices.Set(Propel, Mathf.Clamp(hover + 0.5f * (climb - v.y), 0, 1));
    }
}
