/*
 * Freezes the player helicopter for a game pause by disabling its behaviour scripts and colliders
 * and telling PlayerBehavior to pause. Each Rigidbody and the sparks ParticleSystem go to a pauser
 * that records their state. Unpause walks the same list in the same order, re-enabling every
 * listed component and restoring each Rigidbody and the particle system from the pauser that Pause
 * filled.
 */
using UnityEngine;

public class PlayerPauser : PausableBehavior
{
    [SerializeField] private PlayerBehavior playerBehavior;
    [SerializeField] private PlayerControls playerControls;
    [SerializeField] private PlayerCargo playerCargo;
    [SerializeField] private Rigidbody bodyRB;
    [SerializeField] private Collider bodyCollider;
    [SerializeField] private PlayerColliderBehavior bodyColliderBehavior;
    [SerializeField] private ParticleSystem sparks;
    [SerializeField] private Rigidbody rotorRB;
    [SerializeField] private Rigidbody rotorPhysicsRB;
    [SerializeField] private Collider rotorPhysicsCollider;
    [SerializeField] private PlayerRotorBehavior rotorBehavior;
    [SerializeField] private Rigidbody rotorResistanceRB;
    [SerializeField] private Collider rotorResistanceCollider;
    [SerializeField] private PlayerRotorResistanceBehavior rotorResistanceBehavior;

    /// <summary>
    /// Each pauser pairs with the serialized field of matching name; Pause writes into it by ref
    /// and Unpause reads from it, so Unpause expects a preceding Pause.
    /// </summary>
    private RigidbodyPauser bodyRBPauser;
    private RigidbodyPauser rotorRBPauser;
    private RigidbodyPauser rotorPhysicsRBPauser;
    private RigidbodyPauser rotorResistanceRBPauser;
    private ParticleSystemPauser sparksPauser;

    /// <summary>
    /// Components are switched off before the rigidbodies are captured, and Unpause keeps that same
    /// order.
    /// </summary>
    public override void Pause()
    {
        // Component: PlayerBehavior
        playerBehavior.Pause();

        // Component: PlayerCargo
        playerCargo.enabled = false;

        // Component: Collider
        bodyCollider.enabled = false;

        // Component: PlayerColliderBehavior
        bodyColliderBehavior.enabled = false;

        // Component: Collider
        rotorPhysicsCollider.enabled = false;

        // Component: PlayerRotorBehavior
        rotorBehavior.enabled = false;

        // Component: Collider
        rotorResistanceCollider.enabled = false;

        // Component: PlayerRotorResistanceBehavior
        rotorResistanceBehavior.enabled = false;

        // Component: Rigidbody
        RigidbodyPauser.Pause(ref bodyRBPauser, bodyRB);

        // Component: Rigidbody
        RigidbodyPauser.Pause(ref rotorRBPauser, rotorRB);

        // Component: Rigidbody
        RigidbodyPauser.Pause(ref rotorPhysicsRBPauser, rotorPhysicsRB);

        // Component: Rigidbody
        RigidbodyPauser.Pause(ref rotorResistanceRBPauser, rotorResistanceRB);

        // Component: ParticleSystem
        ParticleSystemPauser.Pause(ref sparksPauser, sparks);
    }

    /// <summary>
    /// Every listed component is set to enabled whatever its state before Pause, so a component
    /// disabled by other code comes back on here.
    /// </summary>
    public override void Unpause()
    {
        // Component: PlayerBehavior
        playerBehavior.Unpause();

        // Component: PlayerCargo
        playerCargo.enabled = true;

        // Component: Collider
        bodyCollider.enabled = true;

        // Component: PlayerColliderBehavior
        bodyColliderBehavior.enabled = true;

        // Component: Collider
        rotorPhysicsCollider.enabled = true;

        // Component: PlayerRotorBehavior
        rotorBehavior.enabled = true;

        // Component: Collider
        rotorResistanceCollider.enabled = true;

        // Component: PlayerRotorResistanceBehavior
        rotorResistanceBehavior.enabled = true;

        // Component: Rigidbody
        bodyRBPauser.Unpause(bodyRB);

        // Component: Rigidbody
        rotorRBPauser.Unpause(rotorRB);

        // Component: Rigidbody
        rotorPhysicsRBPauser.Unpause(rotorPhysicsRB);

        // Component: Rigidbody
        rotorResistanceRBPauser.Unpause(rotorResistanceRB);

        // Component: ParticleSystem
        sparksPauser.Unpause(sparks);
    }
}
