/*
 * Tracks boost fuel as a fraction in [0, 1], refilled by collectables and drained by Burn.
 */
using UnityEngine;

public class PlayerBoostBehavior : MonoBehaviour
{
    [SerializeField]
    private float percent = 1.0f;

    [SerializeField]
    private float gainRate = 0.1f;

    public float Percent()
    {
        return percent;
    }

    /// <summary>
    /// Returns false and changes nothing when the tank is full. Otherwise it adds gainRate, capped
    /// at 1, so 0.95 becomes 1.0.
    /// </summary>
    public bool ConsumeBoostCollectable()
    {
        if(percent < 1.0f)
        {
            percent = Mathf.Min(1.0f, percent + gainRate);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reduces fuel by given percent between [0, 1].
    /// </summary>
    /// <param name="burnPercent"></param>
    /// <returns>Fuel amount actually burned.</returns>
    public float Burn(float burnPercent)
    {
        float prevPercent = percent;
        percent = Mathf.Max(0, percent - burnPercent);
        return (prevPercent - percent);
    }
}
