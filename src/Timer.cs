/*
 * Measures the time since start or reset against a cap, using TimeController.Time. Update returns
 * true once the elapsed time reaches the cap, and keeps doing so until Reset. Example: a cap of 5
 * started at 2 and read at 8 gives 6 elapsed.
 */
using UnityEngine;

public struct Timer {
    public delegate void FinishedDel();

    [SerializeField]
    private float timeCap;
    private float startTime;

    public Timer(float timeCap) {
        this.timeCap = timeCap;
        startTime = TimeController.Time;
    }

    public float RemainingTime() {
        float remainingTime = timeCap - ElapsedTime();
        // Clamps at zero, so in the example above the remaining time is 0 rather than -1.
        return Mathf.Max(0, remainingTime);
    }

    public float ElapsedTime() {
        return TimeController.Time - startTime;
    }

    public void Init(float timeCap) {
        this.timeCap = timeCap;
        startTime = TimeController.Time;
    }

    public void Reset() {
        startTime = TimeController.Time;
    }
    
    public bool Update() {
        if (ElapsedTime() >= timeCap) {
            return true;
        } else {
            return false;
        }
    }
}
