/*
 * Base for MonoBehaviours that implement IPausable; subclasses supply Pause and Unpause.
 */
using UnityEngine;

public abstract class PausableBehavior : MonoBehaviour, IPausable
{
    public abstract void Pause();

    public abstract void Unpause();
}
