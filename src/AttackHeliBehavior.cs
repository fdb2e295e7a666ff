/*
 * Drives one enemy helicopter through its stages by listening to its child behaviours. The aggro
 * trigger starts pursuit, and the activation trigger calls Activate and plays its sound. The
 * rigidbody behaviour's ExplosionStarted swaps the model for the explosion, and the explosion's
 * Finished raises Destroyed with this helicopter. Init resets the children for reuse and must run
 * before each use. A flags byte records which parts are live, so Unpause restores only what the
 * current stage allows.
 */
using UnityEngine;


public class AttackHeliBehavior : PausableBehavior
{
    /// <summary>
    /// Each member is a separate bit, so several stages can be set at once: Init sets Aggro and
    /// Activation (0b0110), onAggroed adds RB, and onExplosionStarted removes it.
    /// </summary>
    [System.Flags]
    private enum ComponentState : byte
    {
        RB = 0b_0000_0001,
        Aggro = 0b_0000_0010,
        Activation = 0b_0000_0100,
        Explosion = 0b_0000_1000
    }

    [SerializeField]
    private Rigidbody attackHeliRB;

    [SerializeField]
    private GameObject attackHeliModel;

    [SerializeField]
    private AttackHeliRBBehavior rBBehavior;

    [SerializeField]
    private AttackHeliAggroBehavior aggroBehavior;

    [SerializeField]
    private AttackHeliActivationBehavior activationBehavior;

    [SerializeField]
    private AttackHeliExplosionBehavior explosion;

    [SerializeField]
    private AttackHeliAudioBehavior audio;

    [SerializeField]
    private RotateY rotorRotateY;

    /// <summary>
    /// Pause is given these by ref so it can store the captured state in the field that the
    /// matching Unpause then reads.
    /// </summary>
    private RigidbodyPauser rbPauser;
    private ParticleSystemPauser psPauser;
    private AudioSourcePauser asPauser;

    public delegate void DestroyedDel(AttackHeliBehavior heli);

    public event DestroyedDel Destroyed;

    private ComponentState componentState;

    /// <summary>
    /// SetActive(true) runs OnEnable if the GameObject was inactive, and rBBehavior and the rotor
    /// are then disabled again so the helicopter waits for the aggro trigger.
    /// </summary>
    public void Init(Rigidbody playerHeliRB)
    {
        this.rBBehavior.Init(playerHeliRB);

        // Instantiating from the toolbox object instead keeps the object active
        // if this isn't done.
        this.gameObject.SetActive(true);

        this.aggroBehavior
            .gameObject.SetActive(true);

        this.activationBehavior
            .gameObject.SetActive(true);

        this.attackHeliModel.gameObject
            .SetActive(true);

        this.explosion.gameObject.SetActive(false);
        this.rBBehavior.enabled = false;
        this.rotorRotateY.enabled = false;

        this.componentState = ComponentState.Aggro |
                              ComponentState.Activation;

        this.audio.Init();
    }

    public override void Pause()
    {
        // Component: Rigidbody
        RigidbodyPauser.Pause( ref this.rbPauser, this.attackHeliRB );

        // Component: AttackHeliAudioBehavior
        this.audio.Pause();

        // Component: AttackHeliRBBehavior
        this.rBBehavior.enabled = false;

        // Component: RotateY
        this.rotorRotateY.enabled = false;

        // Component: ParticleSystem
        ParticleSystemPauser.Pause( ref this.psPauser, this.explosion.ParticleSystem );

        // Component: AudioSource
        AudioSourcePauser.Pause( ref this.asPauser, this.audio.Source );
    }

    /// <summary>
    /// The rigidbody behaviour comes back only if the RB bit is set, and the rotor follows it.
    /// Before aggro the state is Aggro|Activation, so both stay off; after aggro they resume; after
    /// the explosion the cleared bit keeps them off.
    /// </summary>
    public override void Unpause()
    {
        // Component: Rigidbody
        this.rbPauser.Unpause( this.attackHeliRB );

        // Component: AttackHeliAudioBehavior
        this.audio.Unpause();

        // Component: AttackHeliRBBehavior
        this.rBBehavior.enabled =
            (this.componentState & ComponentState.RB) != 0;

        // Component: RotateY
        this.rotorRotateY.enabled =
            this.rBBehavior.enabled;

        // Component: ParticleSystem
        this.psPauser.Unpause( this.explosion.ParticleSystem );

        // Component: AudioSource
        this.asPauser.Unpause( this.audio.Source );
    }

    private void OnEnable()
    {
        this.rBBehavior.ExplosionStarted += this.onExplosionStarted;
        this.aggroBehavior.Aggroed += this.onAggroed;
        this.activationBehavior.Activated += this.onActivated;
        this.explosion.Finished += this.onExplosionFinished;

        this.rBBehavior.enabled = false;
    }

    private void FixedUpdate() {}

    private void onExplosionStarted()
    {
        this.explosion.gameObject
                      .SetActive(true);

        this.attackHeliModel.gameObject
                            .SetActive(false);

        this.rBBehavior.enabled = false;
        this.rotorRotateY.enabled = false;

        // Clear the RB state so unpausing keeps the RB behavior disabled.
        componentState &= ~ComponentState.RB;

        this.audio.BeginExplosion();
    }

    private void onAggroed()
    {
        this.rBBehavior.enabled = true;
        this.rotorRotateY.enabled = true;
        this.componentState |= ComponentState.RB;
        this.rBBehavior.Aggro();
        this.audio.BeginPursuit();
    }

    private void onActivated()
    {
        this.rBBehavior.Activate();
        this.audio.BeginActivation();
    }

    private void onExplosionFinished()
    {
        this.Destroyed.Invoke(this);
    }
}
