/// <summary>
/// Reports true once each time the whole-second part of TimeController.Time changes; ForcedUpdate
/// records the current second without reporting.
/// </summary>
public struct DiscreteIncrementTimer {
    private int previousFlooredTime;

    public bool Update() {
        if((int)TimeController.Time != previousFlooredTime) {
            ForcedUpdate();
            return true;
        }
        return false;
    }

    public void ForcedUpdate() {
        previousFlooredTime = (int)TimeController.Time;
    }
}
