using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps a child Slider and raises ValueChanged when the UI callback fires.
/// </summary>
public class AudioSliderUI : MonoBehaviour {
    public delegate void ValueChangedDel(float value);
    public event ValueChangedDel ValueChanged;

    public Slider Slider {
        get {
            return transform.GetComponentInChildren<Slider>();
        }
    }

    public void Set(float value) {
        Slider.value = value;
    }

    /// <summary>
    /// Does nothing while nobody listens, as when OnEnable sets the slider before Start subscribes.
    /// </summary>
    public void OnValueChanged() {
        ValueChanged?.Invoke(Slider.value);
    }
}
