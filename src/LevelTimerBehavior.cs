/*
 * Runs a countdown while running is set, raises Finished when the timer reports expiry, and
 * restarts it on the parent controller's replay event.
 */
using UnityEngine;

public class LevelTimerBehavior : MonoBehaviour
{
    [SerializeField]
    private float timeCap;
    [SerializeField]
    private bool running;

    private Timer timer;

    public Timer Timer { get => timer; }
     
    public delegate void FinishedDel();

    public event FinishedDel Finished;

    public void Init(float timeCap)
    {
        this.timeCap = timeCap;
        timer.Init(timeCap);
        running = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        timer.Init(timeCap);
        
        transform.parent.GetComponent<EventController>().ReplayLevelEvent += onReplayLevel;
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing running on expiry stops further ticks, so Finished fires once until Init or a
        // replay sets running again.
        if (running && timer.Update())
        {
            running = false;
            if (Finished != null)
            {
                Finished();
            }
        }
    }

    void onReplayLevel()
    {
        timer.Reset();
        running = true;
    }
}
