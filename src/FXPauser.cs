using UnityEngine;

/// <summary>
/// Every direct child must have a ParticleSystem.
/// </summary>
public class FXPauser : PausableBehavior
{
    public override void Pause()
    {
        foreach (Transform trnsfrm in transform)
        {
            trnsfrm.GetComponent<ParticleSystem>().Pause();
        }
    }

    public override void Unpause()
    {
        foreach (Transform trnsfrm in transform)
        {
            // Play resumes all children, including any that were stopped before the pause.
            trnsfrm.GetComponent<ParticleSystem>().Play();
        }
    }
}
