/*
 * Persists SaveDataFields as JSON in a file named by destinationFile under
 * Application.persistentDataPath, overwriting it on Save. Load does nothing when the file is
 * absent, and Start loads automatically when loadOnStart is set.
 */
using UnityEngine;
using System.IO;


public class SaveDataController : MonoBehaviour
{
    [SerializeField] private string destinationFile;
    [SerializeField] private bool loadOnStart;
    
    public string Destination()
    {
        return $"{Application.persistentDataPath}/{destinationFile}";
    }

    public void Save()
    {
        SaveDataFields.SaveData data = GetComponent<SaveDataFields>().Data;
        File.WriteAllText(Destination(), JsonUtility.ToJson(data));

        Debug.Log($"Saved game data to {Destination()} ({data.HighScore})");
    }
    
    public void Load()
    {
        if (File.Exists(Destination()))
        {
            SaveDataFields.SaveData data =
                JsonUtility.FromJson<SaveDataFields.SaveData>(File.ReadAllText(Destination()));

            // The Data setter copies the loaded values into the component's public fields.
            GetComponent<SaveDataFields>().Data = data;
            Debug.Log("Loaded game data from " + Destination());
        }
    }

    private void Start()
    {
        if (this.loadOnStart)
        {
            this.Load();
        }
    }
}
