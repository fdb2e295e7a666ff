using UnityEngine;

public class SettingsUI : MonoBehaviour {
    public delegate void ClosedDel();
    public event ClosedDel Closed;

    [SerializeField]
    private SaveDataController saveDataController;

    [SerializeField]
    private SaveDataFields saveData;

    private SaveDataFields.SaveData.SettingsFields initialSettings;

    /// <summary>
    /// Hands over the save data kept across scenes, which a level's settings and the home's after a
    /// return cannot reference, and passes it on to the slider group below.
    /// </summary>
    public void Init(SaveDataController saveDataController) {
        this.saveDataController = saveDataController;
        this.saveData = saveDataController.GetComponent<SaveDataFields>();
        GetComponentInChildren<AudioSliderGroupUI>(true).Init(saveData);
    }

    /// <summary>
    /// Snapshots settings on open so closing can tell whether anything changed.
    /// </summary>
    public void OpenMenu() {
        transform.GetChild(0).gameObject.SetActive(true);
        initialSettings = saveData.Data.Settings;
    }

    public void CloseMenu() {
        transform.GetChild(0).gameObject.SetActive(false);
        if (Closed != null) { Closed(); }

        // Saves only when the settings differ from the snapshot taken in OpenMenu.
        if(JsonUtility.ToJson(initialSettings) != JsonUtility.ToJson(saveData.Data.Settings)) {
            saveDataController.Save();
        }
    }
}
