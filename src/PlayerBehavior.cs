/*
 * Handles knocks and stuns for the helicopter body: impacts and explosions push its rigidbody.
 * Reaching height zero while controllable clamps it there, cancels the fall, bounces it up and
 * stuns it. A stun turns off the player controls and plays smoke and a hit sound. Once
 * TimeController.Time passes the stun's end, Update turns the controls back on.
 */
using UnityEngine;

public class PlayerBehavior : MonoBehaviour
{
    [SerializeField]
    private PlayerControls playerControls;

    [SerializeField]
    private Rigidbody heliRB;

    [SerializeField]
    private ParticleSystem smoke;

    ParticleSystemPauser smokePauser;

    public AudioClip hitSFX;

    public AudioSource audioSource;

    float stunnedStart = 0.0f;
    float stunnedDur = 0.0f;

    public void Pause()
    {
        enabled = false;
        playerControls.enabled = false;
        ParticleSystemPauser.Pause(ref smokePauser, smoke);
    }

    public void Unpause()
    {
        // Controls are not re-enabled here. Update does it once the stun window has passed, which
        // is already the case unless a stun is running.
        enabled = true;
        smokePauser.Unpause(smoke);
    }

    public void Impact(Vector3 force)
    {
        // Scaling by mass makes force a velocity change: a force of (0, 5, 0) adds 5 upward
        // whatever the mass.
        heliRB.AddForce(force * heliRB.mass, ForceMode.Impulse);
    }

    public void Impact(Rigidbody rb, Vector3 force)
    {
        Impact(force);
    }

    public void ExplosionImpact(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
    {
        heliRB.AddExplosionForce(explosionForce * heliRB.mass, explosionPosition, explosionRadius, upwardsModifier);
    }

    public void Stun(float duration)
    {
        stunnedStart = TimeController.Time;
        stunnedDur = duration;
        playerControls.enabled = false;
        smoke.Play();
        audioSource.PlayOneShot(hitSFX);
        Debug.Log("Stun(" + duration + ")");
    }

    void Update()
    {
        // Disabled controls also mark a stun, so the ground bounce cannot trigger again until the
        // stun ends.
        if (playerControls.enabled && heliRB.position.y <= 0)
        {
            heliRB.position = new Vector3(heliRB.position.x, 0, heliRB.position.z);
            if (playerControls.enabled)
            {
                heliRB.velocity -= new Vector3(0, heliRB.velocity.y, 0);
                // ExplosionImpact applies the mass, so the bounce is the same for any mass.
                ExplosionImpact(2000.0f, heliRB.position - new Vector3(0, 1, 0), 5.0f, 100);
                
                Stun(2.0f);
            }
        }

        if (!playerControls.enabled && TimeController.Time >= stunnedStart + stunnedDur)
        {
            playerControls.enabled = true;
            smoke.Stop();
        }
    }
}
