/*
 * Keeps three volume sliders, an audio mixer and the saved volumes in step. On enable it copies
 * the saved master, effects and music values into the sliders. From Start on, each slider change
 * is scaled, written to the mixer parameter of the same name, and stored back into the save data.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSliderGroupUI : MonoBehaviour {
    [SerializeField]
    private SaveDataFields saveData;

    [SerializeField]
    private AudioMixer audioMixer;

    [SerializeField]
    private AudioSliderUI masterSlider;

    [SerializeField]
    private AudioSliderUI sfxSlider;

    [SerializeField]
    private AudioSliderUI musicSlider;

    /// <summary>
    /// Replaces the serialized save data; it must run before the object is enabled so that OnEnable
    /// reads these values.
    /// </summary>
    public void Init(SaveDataFields saveData) {
        this.saveData = saveData;
    }

    private void Start() {
        masterSlider.ValueChanged += onMasterValueChanged;
        sfxSlider.ValueChanged += onSfxValueChanged;
        musicSlider.ValueChanged += onMusicValueChanged;
    }

    private void OnEnable() {
        masterSlider.Set(saveData.MasterVolume);
        sfxSlider.Set(saveData.SFXVolume);
        musicSlider.Set(saveData.MusicVolume);
    }

    private float calcDecibel(float value) {
        // A plain linear scale: 0.5 becomes 40.
        return value * 80f;
    }

    private void onMasterValueChanged(float value) {
        audioMixer.SetFloat("MasterVolume", calcDecibel(value));
        saveData.MasterVolume = value;
    }

    private void onSfxValueChanged(float value) {
        audioMixer.SetFloat("SFXVolume", calcDecibel(value));
        saveData.SFXVolume = value;
    }

    private void onMusicValueChanged(float value) {
        audioMixer.SetFloat("MusicVolume", calcDecibel(value));
        saveData.MusicVolume = value;
    }
}
