using UnityEngine;

/// <summary>
/// Game clock that stops while paused, used instead of Unity's time for spawn and trip timing.
/// </summary>
public class TimeController : MonoBehaviour
{
    [SerializeField]
    private PauseController pauseController;

    private static float time;
    public static float Time
    {
        get
        {
            return time;
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // Static, so it resets whenever a new controller starts.
        time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pauseController.IsPaused)
            time += UnityEngine.Time.deltaTime;
    }
}
