/*
 * Runs one explosion from start to finish. On enable it records the start time and turns its
 * trigger on. While the trigger is on, any player that enters is stunned and pushed away. Once
 * activeDuration has passed, the collider is turned off and the group's alpha fades over
 * fadeDuration. When the fade ends, the object deactivates itself and raises Finished.
 */
using UnityEngine;

public class AttackHeliExplosionBehavior : MonoBehaviour
{
    [SerializeField] private ParticleSystem particles;
    [SerializeField] private float activeDuration;
    [SerializeField] private float fadeDuration;
    [SerializeField] private float playerStunDuration;
    [SerializeField] private float forceScalar = 1;
    private float startTime;

    public event FinishedDel Finished;

    public delegate void FinishedDel();

    public ParticleSystem ParticleSystem
    {
        get { return particles; }
    }

    private void OnEnable()
    {
        // The start time is reset on each enable, so a re-enabled explosion runs its active and
        // fade phases again. The collider is turned back on here because Update turns it off.
        startTime = TimeController.Time;
        GetComponent<Collider>().enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        PlayerColliderBehavior player = other.GetComponent<PlayerColliderBehavior>();
        // Only colliders that carry a PlayerColliderBehavior are affected; anything else entering
        // the trigger is ignored.
        if (player != null)
        {
            player.PlayerBehavior.Stun(playerStunDuration);
            Vector3 offset = other.transform.position - transform.position;
            float dist = offset.magnitude;
            float radius = GetComponent<SphereCollider>().radius;
            float deltaRadius = Mathf.Max(0, radius - dist) / radius;
            // The push is based on forceScalar, this object's centre and the sphere collider's
            // radius.
            player.PlayerBehavior.ExplosionImpact(forceScalar, transform.position, radius, 1 );
            Debug.Log(deltaRadius);
            Debug.Log(offset * forceScalar * Mathf.Pow(deltaRadius, 2) / dist);
        }
    }

    private void Update()
    {
        // Alpha is set to full every frame; during the fade the later UpdateAlphas call in this
        // same Update overrides it.
        GetComponent<GroupFader>().UpdateAlphas(1);

        float lifeTime = TimeController.Time - startTime;

        if (lifeTime > activeDuration)
        {
            Collider collider = GetComponent<Collider>();
            if (collider.enabled)
            {
                collider.enabled = false;
            }

            // Example: with activeDuration 1 and fadeDuration 2, a lifeTime of 2 gives fadingTime
            // 1 and alpha 0.5; at a lifeTime of 3 the object is deactivated.
            float fadingTime = lifeTime - activeDuration;
            if (fadingTime >= fadeDuration)
            {
                gameObject.SetActive(false);
                Finished();
            }
            else
            {
                float fadeScalar = Mathf.Max(0, fadingTime / fadeDuration);
                GetComponent<GroupFader>().UpdateAlphas(1 - fadeScalar);
            }
        }
    }
}
