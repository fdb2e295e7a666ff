/*
 * Pauses a particle system and remembers whether it was playing, so that Unpause restarts it only
 * in that case.
 */
using UnityEngine;

public struct ParticleSystemPauser
{
    private bool playing;

    public static void Pause(ref ParticleSystemPauser pauser, ParticleSystem particleSystem)
    {
        pauser = pauser.Pause(particleSystem);
    }

    public ParticleSystemPauser Pause(ParticleSystem ps)
    {
        playing = ps.isPlaying;
        ps.Pause();
        return this;
    }

    public void Unpause(ParticleSystem ps)
    {
        if (playing)
        {
            // A system that was already stopped when paused stays stopped.
            ps.Play();
        }
    }
}
