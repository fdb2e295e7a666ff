/*
 * Shows its first child while the pause controller reports paused and hides it on unpause.
 * OpenSettings opens the settings menu and subscribes to its Closed event; the handler then
 * removes itself.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{
    [SerializeField]
    private PauseController pauseController;
    [SerializeField]
    private SettingsUI settingsUI;
    public void OpenSettings()
    {
        settingsUI.OpenMenu();
        settingsUI.Closed += onSettingsClosed;
    }

    private void Start()
    {
        pauseController.Paused += onPaused;    
        pauseController.Unpaused += onUnpaused;    
    }

    private void onPaused()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    private void onUnpaused()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }

    private void onSettingsClosed()
    {
        settingsUI.Closed -= onSettingsClosed;
    }
}
