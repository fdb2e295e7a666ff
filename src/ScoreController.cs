/*
 * Prices trips and keeps the running score. CalcTripTimeLimit and CalcTripPay answer queries from
 * other code. The TripSuccess subscription made in Start adds fare plus tip to Score and raises
 * both events.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    [SerializeField]
    private float baseFare = 50;
    [SerializeField]
    private float moneyPerMeter = 1;
    [SerializeField]
    private float secondsPerMeterMin = 0.1f;
    [SerializeField]
    private float secondsPerMeterMax = 0.2f;
    [SerializeField]
    private float maxTipScale = 0.5f;
    [SerializeField]
    private TripManager tripManager;
    [SerializeField]
    private float tripTimerFactor = 2;
    [SerializeField]
    private float heightPowerFactor = 2;

    private int score;
    public int Score
    {
        get
        {
            return score;
        }
    }
    public delegate void ScoreChangedDel(Money score);
    public event ScoreChangedDel ScoreChanged;
    public delegate void ScoreIncreasedDel(Money fare, Money tip);
    public event ScoreIncreasedDel ScoreIncreased;

    public struct TripPay
    {
        public Money fare;
        public Money tip;
        public TripPay(Money fare, Money tip)
        {
            this.fare = fare;
            this.tip = tip;
        }
    }

    public float CalcTripTimeLimit(Trip t)
    {
        Vector3 diff = t.ToLoc - t.FromLoc;
        float distance = diff.magnitude;
        // Allows tripTimerFactor times the slowest tip-earning pace over the straight-line
        // distance; with the defaults, a 100 m trip gets 0.2 × 2 × 100 = 40 s.
        return secondsPerMeterMax * tripTimerFactor * distance;
    }

    public TripPay CalcTripPay(Trip t, float timeEnd)
    {
        var (fare, tip) = calcTripScore(t.FromLoc, t.ToLoc, t.TimeStarted, timeEnd);
        return new TripPay(new Money(fare), new Money(tip));
    }

    (int Fare, int Tip) calcTripScore(Vector3 from, Vector3 to, float timeStart, float timeEnd)
    {
        Vector3 diff = to - from;
        // Height is weighted by raising the absolute height difference to heightPowerFactor, so 3
        // m of climb counts as 9 with the default of 2.
        diff.y = Mathf.Pow(Mathf.Abs(diff.y), heightPowerFactor);
        float distance = diff.magnitude;
        float t = timeEnd - timeStart;

        float faref = baseFare + distance * moneyPerMeter;
        // Amounts are kept as integers in hundredths, so a fare of 150 becomes 15000.
        int fare = (int)Mathf.Round(faref * 100);
        float v = Mathf.Clamp(t / distance, secondsPerMeterMin, secondsPerMeterMax);
        // Pace v is seconds per meter clamped to the tip band, and the tip falls linearly from
        // maxTipScale of the fare at the fastest pace to zero at the slowest. With the defaults,
        // 100 m in 15 s gives v = 0.15, half the band, so the tip is 0.5 × 0.5 × 150 × 100 = 3750.
        int tip = (int)Mathf.Round((1 - (v - secondsPerMeterMin) / (secondsPerMeterMax - secondsPerMeterMin)) * maxTipScale * faref * 100);

        return (fare, tip);
    }

    void onTripSuccess(Trip trip, float timeEnd)
    {
        var (fare, tip) = calcTripScore(trip.FromLoc, trip.ToLoc, trip.TimeStarted, timeEnd);
        int add = fare + tip;

        ScoreIncreased?.Invoke(new Money(fare), new Money(tip));
        score += add;
        // ScoreChanged is skipped when nothing was earned.
        if (add != 0)
        {
            ScoreChanged?.Invoke(new Money(score));
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        tripManager.TripSuccess += onTripSuccess;
    }
}
