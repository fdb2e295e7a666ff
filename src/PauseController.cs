/*
 * Toggles pause on each cancel press from the input controller. It calls Pause or Unpause on every
 * listed behavior, updates the flag, and then raises Paused or Unpaused, so listeners see IsPaused
 * already changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public delegate void PauseDel();
    public event PauseDel Paused;
    public event PauseDel Unpaused;

    private bool paused;
    private float previousTimeScale;
    private float previousFixedDeltaTime;

    [SerializeField]
    private InputController inputController;

    [SerializeField]
    private List<PausableBehavior> objectsToPause;

    public bool IsPaused
    {
        get { return paused; }
    }

    /// <summary>
    /// Runs regardless of the current state, so calling it while unpaused still calls every Unpause
    /// and raises Unpaused.
    /// </summary>
    public void Unpause()
    {
        foreach (PausableBehavior behavior in objectsToPause)
        {
            behavior.Unpause();
        }
        paused = false;

        if (Unpaused != null) Unpaused();
    }

    // Start is called before the first frame update
    void Start()
    {
        inputController.CancelPressed += onCancelPress;
        paused = false;
    }

    private void onCancelPress()
    {
        // if currently paused, unpause
        if (paused)
        {
            Unpause();
        }
        else
        {
            foreach(PausableBehavior behavior in objectsToPause)
            {
                behavior.Pause();
            }

            paused = true;

            if (Paused != null) Paused();
        }
    }
}
