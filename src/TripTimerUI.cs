/*
 * Shows one customer's remaining trip time, refreshed when the whole second of TimeController.Time
 * changes; Init must supply the trip timer and customer ID before the first refresh.
 */
using UnityEngine;

public class TripTimerUI : MonoBehaviour {
    [SerializeField]
    private TimeTextUI timeText;

    private TripTimerBehavior tripTimer;
    private int customerID;
    private DiscreteIncrementTimer discreteTimer;

    public void Init(TripTimerBehavior tripTimer, int customerID) {
        this.tripTimer = tripTimer;
        this.customerID = customerID;
    }

    private void Update() {
        if(discreteTimer.Update()) {
            update();
        }
    }

    private void update() {
        timeText.Time = tripTimer.RemainingTime(customerID);
    }
}
