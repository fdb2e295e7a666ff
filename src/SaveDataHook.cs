/*
 * Connects save data to the game. Init wires the settings UI and audio sliders to the save
 * components, and the first game over after Init records the high score and writes the file.
 */
using UnityEngine;

/// Hooks Save Data into in-game events.
public class SaveDataHook : MonoBehaviour
{
    [SerializeField]
    private EventController eventController;

    [SerializeField]
    private AudioSliderGroupUI audioSliderGroup;

    [SerializeField]
    private SettingsUI settingsUI;

    private SaveDataController saveDataController;

    public SaveDataController SaveDataController => this.saveDataController;

    public void Init(SaveDataController saveDataController)
    {
        this.saveDataController = saveDataController;
        eventController.GameOverEvent += this.onGameOver;

        SaveDataFields saveDataFields = this.saveDataController.GetComponent<SaveDataFields>();
        this.audioSliderGroup.Init(saveDataFields);
        this.settingsUI.Init(saveDataController);
    }

    private void onGameOver(int score)
    {
        this.saveDataController.GetComponent<SaveDataFields>()
            .MaybeUpdateHighScore(score);
        this.saveDataController.Save();

        // Unsubscribing after the save means later game overs do not save until Init subscribes
        // again.
        eventController.GameOverEvent -= this.onGameOver;
    }
}
