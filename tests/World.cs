using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes afresh on the stand-in engine, with a save folder of its own.</summary>
public static class World
{
    public static string Home(string saveJson = null, bool keepSaves = false)
    {
        Host.Reset();
        if (!keepSaves)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "HeliTaxiTests", Path.GetRandomFileName());
            Directory.CreateDirectory(Application.persistentDataPath);
        }
        string file = Path.Combine(Application.persistentDataPath, "savedata.json");
        if (saveJson != null) File.WriteAllText(file, saveJson);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Home);
        Host.Frame();
        Host.Frame();
        return file;
    }

    /// <param name="beforeStart">a test's own change to the loaded level before its scripts start</param>
    public static string Level(bool keepSaves = false, string saveJson = null, System.Action beforeStart = null)
    {
        string file = Home(saveJson, keepSaves);
        Host.Find<FirstMenuUI>().OnSelectLevelClicked();
        Host.Frame();
        Host.FindAll<LevelButtonUI>()[0].Click();
        Host.Frame();
        beforeStart?.Invoke();
        Host.Frame();
        return file;
    }

    /// <summary>Puts the helicopter somewhere at rest, as a test's own setup.</summary>
    public static void Place(Vector3 position)
    {
        Rigidbody heli = Pilot.Heli;
        heli.position = position;
        heli.velocity = Vector3.zero;
    }

    public static string Text(string objectName) => Host.Find<UnityEngine.UI.Text>(objectName).text;
    public static float Mixer(string name) => Scenes.Mixer.GetFloat(name, out float v) ? v : float.NaN;
}
