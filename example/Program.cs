using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the home scene, runs the frame loop and plays the input devices through
/// one session, printing one line per step.
/// </summary>
public static class Program
{
    static int step;

    static void Say(string text) => Console.WriteLine($"{++step,2}. {text}");
    static string TextOf(string objectName) => Host.Find<Text>(objectName)?.text;
    static string Mixer(string name) => Scenes.Mixer.GetFloat(name, out float v) ? v.ToString("0.#") : "-";

    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "HeliTaxi");
        Directory.CreateDirectory(Application.persistentDataPath);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        try { return Play(); }
        finally { Console.Out.Flush(); }
    }

    static int Play()
    {
        SceneManager.LoadScene(Scenes.Home);
        Host.Frame();
        Host.Frame();
        Say($"Home: first menu {Host.Find<FirstMenuUI>().gameObject.activeSelf}, focused '{Selectable.CurrentSelected?.name}', " +
            $"mixer master {Mixer("MasterVolume")} sfx {Mixer("SFXVolume")} music {Mixer("MusicVolume")}, '{TextOf("HighScore")}'");
        var cameraRoot = Host.Find<StartMenuCameraBehavior>().transform;
        float yaw0 = cameraRoot.rotation.eulerAngles.y;
        Host.Run(1);
        Say($"Menu camera sways: yaw {yaw0:0.0} -> {cameraRoot.rotation.eulerAngles.y:0.0}");

        Host.Find<FirstMenuUI>().OnSettingsClicked();
        Host.Frame();
        var master = Host.Find<AudioSliderUI>("Master");
        master.Slider.value = -0.1f;
        master.OnValueChanged();
        var settings = Host.Find<SettingsUI>();
        settings.CloseMenu();
        var saveFile = Host.Find<SaveDataController>().Destination();
        Say($"Settings: master slider -0.1 -> mixer {Mixer("MasterVolume")}, saved {File.Exists(saveFile)}: {File.ReadAllText(saveFile)}");

        Host.Find<FirstMenuUI>().OnSelectLevelClicked();
        Host.Frame();
        var buttons = Host.FindAll<LevelButtonUI>();
        Say($"Level select: first menu {Host.Find<FirstMenuUI>().gameObject.activeSelf}, buttons [{string.Join(", ", buttons.Select(b => b.GetComponentInChildren<Text>().text))}], focused '{Selectable.CurrentSelected?.name}'");
        buttons[0].Click();
        Host.Frame();
        Host.Frame();
        Say($"Level '{SceneManager.GetActiveScene().name}' loaded: timer {TextOf("LevelTimer")}, score '{TextOf("ScoreText")}'");

        var customer = Host.Find<CustomerBehavior>();
        var cargo = Host.Find<PlayerCargo>();
        Vector3 pickup = customer.transform.position;
        Say($"Customer waits at {pickup} in {customer.GetComponentInChildren<MeshRenderer>().material.color}, going to {customer.Destination}");
        if (!Pilot.Pickup(customer)) return Fail("no boarding");
        Say($"Boarded: trip timer {TextOf("Display")}, fare '{TextOf("Fare")}', tip '{TextOf("Tip")}', " +
            $"destination beam {Host.Find<DestinationController>().DestinationObjs[0].GetComponentInChildren<MeshRenderer>().material.color}, " +
            $"cargo slot {Host.Find<CargoSlotUI>().GetComponent<Image>().color}");

        InputDevices.Press("<Keyboard>/escape");
        Host.Frame();
        Vector3 frozen = Pilot.Heli.position;
        float clock = TimeController.Time;
        Host.Run(1);
        Say($"Paused: panel {Host.Find<PauseUI>().transform.GetChild(0).gameObject.activeSelf}, heli still {frozen == Pilot.Heli.position}, clock still {clock == TimeController.Time}");
        InputDevices.Press("<Keyboard>/escape");
        Host.Frame();
        Say($"Unpaused: panel {Host.Find<PauseUI>().transform.GetChild(0).gameObject.activeSelf}, clock runs {TimeController.Time > clock}");

        var scoreBefore = Host.Find<ScoreController>().Score;
        if (!Pilot.FlyTo(customer.Destination, 60, () => Host.Find<ScoreController>().Score > scoreBefore)) return Fail("no delivery");
        Host.Frame();
        Say($"Delivered: score '{TextOf("ScoreText")}', pop-up '{TextOf("ChangeText")?.Replace("\n", " ")}', seat free {cargo.HasSpace()}, trip HUD {Host.Find<CurrentTripUI>().gameObject.activeSelf}");
        Say($"Customer waits again at {customer.transform.position} in {customer.GetComponentInChildren<MeshRenderer>().material.color}");

        if (!Pilot.Pickup(customer)) return Fail("no second boarding");
        var trips = Host.Find<TripManager>();
        Say($"Second trip: timer {TextOf("Display")}, waiting on the pad for it to run out");
        for (int i = 0; i < 6000 && trips.currentTrips().Count > 0; i++) Host.Frame();
        Say($"Trip failed: customer waits at {customer.transform.position}, seat free {cargo.HasSpace()}, trip HUD {Host.Find<CurrentTripUI>().gameObject.activeSelf}, score '{TextOf("ScoreText")}'");

        var levelOver = Host.Find<LevelOverUI>().transform.GetChild(0).gameObject;
        for (int i = 0; i < 12000 && !levelOver.activeSelf; i++) Host.Frame();
        Say($"Level over: panel {levelOver.activeSelf}, '{TextOf("FinalScore")}', grade {Host.Find<GraderController>().calcGrade(Host.Find<ScoreController>().Score)}");

        Host.Find<EventController>().ReturnToHome();
        Host.Frame();
        Host.Frame();
        Say($"Home again: '{TextOf("HighScore")}'");
        Host.Find<FirstMenuUI>().OnQuitClicked();
        Say($"Quit: {Host.QuitRequested}; errors logged by scripts: {Host.Errors.Count}");
        return Host.Errors.Count == 0 ? 0 : 1;
    }

    static int Fail(string what)
    {
        Say($"FAILED: {what}; heli at {Pilot.Heli.position}");
        return 1;
    }
}
