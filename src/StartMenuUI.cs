/*
 * Switches the start screen between the first menu and level selection. Awake subscribes to both
 * menus, shows the first and hides the other. Start enables the first menu, takes the save data
 * found under StartMenuController.Instance and applies the saved volumes to the mixer. Each switch
 * toggles both objects and components and records the menu to select.
 */
using UnityEngine;
using UnityEngine.Audio;

public class StartMenuUI : MonoBehaviour {
    [SerializeField]
    private FirstMenuUI firstMenu;

    [SerializeField]
    private LevelSelectionMenuUI levelSelectionMenu;

    [SerializeField]
    private SaveDataFields saveData;

    [SerializeField]
    private AudioMixer audioMixer;

    private SelectableMenuUI menuToSelect;

    private AudioSource startMusic;

    private void Awake() {
        firstMenu.SelectLevelClicked += onSelectLevel;
        levelSelectionMenu.BackClicked += onLevelSelectorBack;

        // re-enable first UI
        firstMenu.gameObject.SetActive(true);
        levelSelectionMenu.gameObject.SetActive(false);
        // Both menu components start disabled; Start re-enables the first one, so its OnEnable
        // selection runs then.
        firstMenu.enabled = false;
        levelSelectionMenu.enabled = false;
    }

    private void Start() {
        firstMenu.enabled = true;
        // Replaces the inspector reference with the save data found under
        // StartMenuController.Instance.
        saveData = StartMenuController.Instance.GetComponentInChildren<SaveDataFields>();
        updateVolume();
    }

    private void Update() {
        // Once a switch has happened, the chosen menu re-selects its button every frame, keeping
        // selection on it.
        if(menuToSelect != null) {
            menuToSelect.MenuSelect();
        }
    }

    private void updateVolume() {
        // Uses the same ×80 scaling as the settings sliders, so saved values reach the mixer
        // before any slider is touched.
        audioMixer.SetFloat("MasterVolume", saveData.MasterVolume * 80);
        audioMixer.SetFloat("SFXVolume", saveData.SFXVolume * 80);
        audioMixer.SetFloat("MusicVolume", saveData.MusicVolume * 80);
    }

    private void doSelectMenu(SelectableMenuUI menu) {
        menuToSelect = menu;
    }

    private void onSelectLevel() {
        firstMenu.gameObject.SetActive(false);
        levelSelectionMenu.gameObject.SetActive(true);
        if (startMusic != null) {
            startMusic.Stop();
        }

        firstMenu.enabled = false;
        levelSelectionMenu.enabled = true;
        doSelectMenu(levelSelectionMenu);
    }

    private void onLevelSelectorBack() {
        firstMenu.gameObject.SetActive(true);
        levelSelectionMenu.gameObject.SetActive(false);

        firstMenu.enabled = true;
        levelSelectionMenu.enabled = false;
        doSelectMenu(firstMenu);
    }
}
