/*
 * Shows the level's remaining time. It draws once at start, then only when the discrete increment
 * timer ticks.
 */
using UnityEngine;

public class LevelTimerUI : MonoBehaviour
{
    [SerializeField]
    private LevelTimerBehavior levelTimer;
    [SerializeField]
    private TimeTextUI timeText;

    private DiscreteIncrementTimer discreteTimer;

    private void Start()
    {
        // Drawing here fills the text before the first tick.
        update();
    }

    private void Update()
    {
        if (discreteTimer.Update())
        {
            update();
        }
    }

    private void update()
    {
        timeText.Time = levelTimer.Timer.RemainingTime();
    }
}
