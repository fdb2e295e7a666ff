/*
 * Main start menu: when enabled it moves UI selection to the level-select button. It forwards that
 * button's click as SelectLevelClicked, quits the application on Quit, and opens the settings menu
 * on Settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstMenuUI : SelectableMenuUI {
    public delegate void SelectLevelClickedDel();
    public event SelectLevelClickedDel SelectLevelClicked;

    [SerializeField]
    private Button SelectLevelButton;

    [SerializeField]
    private SettingsUI settingsUI;

    public override void MenuSelect() {
        SelectLevelButton.Select();
    }

    public void OnSelectLevelClicked() {
        if(SelectLevelClicked != null) {
            SelectLevelClicked();
        }
    }

    public void OnQuitClicked() {
        Application.Quit();
    }

    public void OnSettingsClicked() {
        // Init must come first, because it supplies the save data that OpenMenu reads to record
        // the starting settings.
        settingsUI.Init(StartMenuController.Instance.GetComponentInChildren<SaveDataController>());
        settingsUI.OpenMenu();
    }

    private void OnEnable() {
        MenuSelect();
    }
}
