/*
 * Level selection screen: selecting it, including on enable, selects the first level button
 * through the selector, and the back button is relayed to listeners as BackClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionMenuUI : SelectableMenuUI {
    public delegate void BackClickedDel();
    public event BackClickedDel BackClicked;

    [SerializeField]
    private LevelSelectorUI levelSelector;

    public override void MenuSelect() {
        levelSelector.MenuSelect();
    }

    public void OnBackClicked() {
        if(BackClicked != null) {
            BackClicked();
        }
    }

    private void OnEnable() {
        MenuSelect();
    }
}
