/*
 * Flies an attack helicopter toward the player's rigidbody, then sets off its explosion. An
 * explodingStartTime of NaN means it is still chasing. Init resets that value to NaN and disables
 * the component, so FixedUpdate runs only after something enables it again. Either Activate or the
 * aggro timeout records the explosion start and stops the body. Once explodingInitDuration has
 * passed, ExplosionStarted is raised on every physics step while the component stays enabled.
 */
using UnityEngine;

public class AttackHeliRBBehavior : MonoBehaviour
{
    [SerializeField] private float maxSpeed = 10;
    [SerializeField] private float acceleration = 10;
    [SerializeField] private float explodingInitDuration = 1.0f;
    [SerializeField] private float maxAggroDuration = 1.0f;
    [SerializeField] private Rigidbody playerHeliRB;
    [SerializeField] private Rigidbody attackHeliRB;

    private float explodingStartTime = float.NaN;
    private float aggroStartTime;

    public event ExplosionStartDel ExplosionStarted;

    public delegate void ExplosionStartDel();

    public void Init(Rigidbody playerHeliRB)
    {
        this.playerHeliRB = playerHeliRB;
        this.explodingStartTime = float.NaN;
        gameObject.SetActive(true);
        attackHeliRB.gameObject.SetActive(true);
        attackHeliRB.transform.localRotation = Quaternion.identity;
        // The helicopter is moved back to its parent's position.
        transform.position = transform.parent.position;
        enabled = false;
    }

    public void Activate()
    {
        // Activate only acts while chasing, so repeated calls do not move the explosion start
        // later.
        if (float.IsNaN(explodingStartTime)) activateNoCheck();
    }

    public void Aggro()
    {
        // Each Aggro call restarts the timeout window, so the chase keeps going as long as the
        // calls keep coming.
        aggroStartTime = TimeController.Time;
    }

    private void FixedUpdate()
    {
        if (float.IsNaN(explodingStartTime))
        {
            // Example: with maxAggroDuration 1 and the last Aggro at time 5, the switch to
            // exploding happens on the first step after time 6.
            if (TimeController.Time - aggroStartTime > maxAggroDuration)
            {
                activateNoCheck();
                return;
            }

            Vector3 offset = playerHeliRB.position - attackHeliRB.position;
            float dist = offset.magnitude;
            Vector3 dir = offset / dist;
            attackHeliRB.rotation = Quaternion.LookRotation(dir);
            // The current speed is pointed straight at the player so the helicopter turns
            // instantly, then AddForce adds acceleration along that same direction.
            attackHeliRB.velocity = dir * attackHeliRB.velocity.magnitude;
            attackHeliRB.AddForce(dir * acceleration);
        }
        else
        {
            if (TimeController.Time >= explodingStartTime + explodingInitDuration)
            {
                ExplosionStarted();
            }
        }
    }

    void activateNoCheck()
    {
        explodingStartTime = TimeController.Time;
        attackHeliRB.velocity = Vector3.zero;
    }
}
