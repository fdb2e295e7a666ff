/*
 * Plays the helicopter's AudioSource after a short configurable delay when pursuit or activation
 * begins, and stops it when the explosion starts. Pause and Unpause do nothing here, because the
 * helicopter pauses Source itself through an AudioSourcePauser.
 */
using UnityEngine;


[RequireComponent( typeof( AudioSource ) )]
public class AttackHeliAudioBehavior : PausableBehavior
{
    [SerializeField] private float pursuitDelay = .5f;
    [SerializeField] private float activationDelay = .1f;

    private AudioSource source;

    public AudioSource Source => source;

    public void Init()
    {
        this.GetComponent<AudioSource>().Stop();
    }

    public override void Pause() {}
    public override void Unpause() {}

    public void BeginPursuit()
    {
        source.PlayDelayed( this.pursuitDelay );
    }

    public void BeginActivation()
    {
        source.PlayDelayed( this.activationDelay );
    }

    public void BeginExplosion()
    {
        source.Stop();
    }

    private void Start()
    {
        source = GetComponent<AudioSource>();
    }
}
