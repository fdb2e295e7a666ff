/*
 * Level button: Init stores an index and a label; Click passes the index to the parent's
 * LevelSelectorUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonUI : MonoBehaviour {
    [SerializeField]
    private Text text;
    private int levelId;

    public void Init(int levelId, string name) {
        this.levelId = levelId;
        text.text = name;
    }

    public void Click() {
        transform.parent.GetComponent<LevelSelectorUI>().SceneSelected(levelId);
    }
}
