/*
 * Keeps the save values as flat public fields the game edits, converting them to and from the
 * nested serializable SaveData used for JSON. The getter builds a fresh snapshot on each read, and
 * the setter copies every value back.
 */
using UnityEngine;


public class SaveDataFields : MonoBehaviour
{
    [System.Serializable]
    public class SaveData
    {
        public int SaveDataVersion;
        public int HighScore;
        
        [System.Serializable]
        public class SettingsFields
        {
            public float MasterVolume;
            public float SFXVolume;
            public float MusicVolume;
        }

        public SettingsFields Settings = new SettingsFields();
    }
    
    public int HighScore;
    public int SaveDataVersion = 1;
    public float MasterVolume = -0.25f;
    public float SFXVolume;
    public float MusicVolume;

    public SaveData Data
    {
        // "Settings = { ... }" fills the SettingsFields instance made by the field initializer
        // instead of assigning a new one.
        get => new SaveData
        {
            SaveDataVersion = this.SaveDataVersion,
            HighScore = this.HighScore, 
            Settings =
            {
                MasterVolume = this.MasterVolume,
                SFXVolume = this.SFXVolume,
                MusicVolume = this.MusicVolume,
            }
        };
        set
        {
            this.SaveDataVersion = value.SaveDataVersion;
            this.HighScore = value.HighScore;
            this.MasterVolume = value.Settings.MasterVolume;
            this.SFXVolume = value.Settings.SFXVolume;
            this.MusicVolume = value.Settings.MusicVolume;
        }
    }

    public void MaybeUpdateHighScore(int score)
    {
        // Only ever raises the stored score: 120 stays against 90, and 150 replaces it.
        this.HighScore = Mathf.Max(this.HighScore, score);
    }
}
