/*
 * Pauses the ParticleSystem on each direct child and resumes it with Play; only direct children
 * are visited, not deeper ones.
 */
using UnityEngine;

public class FXPauser : PausableBehavior
{
    public override void Pause()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<ParticleSystem>().Pause();
        }
    }

    public override void Unpause()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<ParticleSystem>().Play();
        }
    }
}
