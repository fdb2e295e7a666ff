/*
 * Shows the smallest remaining time among the trip timers marked as running. The display appears
 * when a trip starts and hides when a trip completes and none remain. It refreshes on each trip
 * start and whenever the whole second of TimeController.Time changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TripShortestTimerUI : MonoBehaviour {
    [SerializeField]
    private TripTimerBehavior tripTimer;

    [SerializeField]
    private TripManager tripManager;

    [SerializeField]
    private TimeTextUI timeText;

    [SerializeField]
    private GameObject childUI;

    private DiscreteIncrementTimer discreteTimer;

    private void Start() {
        tripManager.TripStart += onTripStart;
        tripManager.TripComplete += onTripComplete;
    }

    private void Update() {
        // Refreshes only when the whole second changes, not on every frame.
        if(discreteTimer.Update()) {
            update();
        }
    }

    private void onTripStart(Trip trip) {
        childUI.SetActive(true);
        update();
    }

    private void onTripComplete(Trip trip, float timeEnd) {
        if(tripManager.currentTrips().Count == 0) {
            childUI.SetActive(false);
        }
    }

    private void update() {
        List<Timer> timers = tripTimer.Timers;
        float time = 0;

        // init marks that a running timer was found, and the first one seeds time. Remaining times
        // [12, 4, 9] with running flags [yes, no, yes] show 9; if no timer is running, the display
        // shows 0.
        bool init = false;
        for(int i = 0; i < timers.Count; i++) {
            float remainingTime = timers[i].RemainingTime();
            if (tripTimer.Running[i]) {
                if (init) {
                    time = Mathf.Min(time, remainingTime);
                } else {
                    time = remainingTime;
                    init = true;
                }
            }
        }
        timeText.Time = time;
    }
}
