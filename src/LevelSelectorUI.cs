/*
 * Builds one button per scene title from the level controller, in edit mode as well as play. Each
 * button's index matches its title's position, and that index is what gets passed to LoadLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LevelSelectorUI : MonoBehaviour {
    [SerializeField]
    private LevelController levelController;

    [SerializeField]
    private LevelButtonUI levelButtonPrefab;

    public void Generate() {
        // Walks children from last to first so that removing one does not shift the indices still
        // to visit.
        for (int i = transform.childCount - 1; i >= 0; i--) {
            GameObject child = transform.GetChild(i).gameObject;
            // Application.isEditor is also true in play mode inside the editor, so there every
            // child is destroyed at once; in a build, Destroy defers removal to the end of the
            // frame.
            if (Application.isEditor) {
                DestroyImmediate(child);
            } else {
                Destroy(child);
            }
        }
        List<string> sceneTitles = levelController.SceneTitles;
        for (int i = 0; i < sceneTitles.Count; i++) {
            addLevel(i, sceneTitles[i]);
        }
    }

    public void MenuSelect() {
        // Throws if no buttons exist, as with an empty title list.
        transform.GetChild(0).GetComponent<Button>().Select();
    }

    public void SceneSelected(int levelId) {
        levelController.LoadLevel(levelId);
    }

    private void Awake() {
        Generate();
    }

    private LevelButtonUI addLevel(int levelId, string name) {
        LevelButtonUI level = Instantiate(levelButtonPrefab, transform).GetComponent<LevelButtonUI>();
        level.Init(levelId, name);
        return level;
    }
}
