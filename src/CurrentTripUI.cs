/*
 * Shows the combined fare and tip for all trips in progress, and is visible only while trips are
 * active. Start subscribes to trip start and completion and then hides the object, which stops its
 * Update. While the object is shown, the totals are recomputed whenever the discrete increment
 * timer reports a tick.
 */
using UnityEngine;

public class CurrentTripUI : MonoBehaviour
{
    [SerializeField]
    private TripManager tripManager;
    [SerializeField]
    private ScoreController scoreController;
    [SerializeField]
    private MoneyTextUI fareText;
    [SerializeField]
    private MoneyTextUI tipText;

    private float previousUpdateTime;
    private DiscreteIncrementTimer discreteTimer;

    private void Start()
    {
        tripManager.TripComplete += onTripComplete;
        tripManager.TripStart += onTripStart;
        // The event handlers stay attached while the object is inactive, so onTripStart can show
        // it again.
        gameObject.SetActive(false);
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
        previousUpdateTime = TimeController.Time;
        Money curTotalFare = new Money(0);
        Money curTotalTip = new Money(0);
        foreach (Trip t in tripManager.currentTrips())
        {
            // Pay is computed as if each trip ended at the current time, so the totals show what
            // would be earned right now.
            ScoreController.TripPay pay = scoreController.CalcTripPay(t, TimeController.Time);
            curTotalFare += pay.fare;
            curTotalTip += pay.tip;
        }
        fareText.Money = curTotalFare;
        tipText.Money = curTotalTip;
    }

    private void onTripComplete(Trip trip, float endTime)
    {
        // Hides only if the trip manager reports no current trips when this event fires.
        if (tripManager.currentTrips().Count == 0)
        {
            gameObject.SetActive(false);
        }
    }

    private void onTripStart(Trip trip)
    {
        gameObject.SetActive(true);
    }
}
