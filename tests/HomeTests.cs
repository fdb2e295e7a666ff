/*
 * Drives the home scene through World.Home, which can start from a given save JSON, and
 * Host.Frame, then reads the menus, the mixer and the save file. The first test checks the opening
 * state, the start camera's sway and quitting. The second walks level selection into the level and
 * back home. The third follows one volume change from slider to mixer, save data and file, and
 * then into a later level's pause menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    [Fact]
    public void StartMenuOpensWithStoredVolumesHighScoreAndSwayingCamera()
    {
        World.Home("{\"SaveDataVersion\":1,\"HighScore\":1234,\"Settings\":{\"MasterVolume\":-0.3,\"SFXVolume\":-0.2,\"MusicVolume\":0}}");

        Assert.True(Host.Find<FirstMenuUI>().gameObject.activeSelf);
        Assert.False(Host.Find<LevelSelectionMenuUI>().gameObject.activeSelf);
        Assert.Equal("SelectLevelButton", Selectable.CurrentSelected.name);
        // Each stored volume is scaled by 80 into decibels: -0.3 becomes -24, -0.2 becomes -16 and
        // 0 stays 0.
        Assert.Equal(-24f, World.Mixer("MasterVolume"), 3);
        Assert.Equal(-16f, World.Mixer("SFXVolume"), 3);
        Assert.Equal(0f, World.Mixer("MusicVolume"), 3);
        // HighScore is stored in cents, so 1234 reads as $12.34.
        Assert.Equal("High Score: $12.34", World.Text("HighScore"));

        Transform root = Host.Find<StartMenuCameraBehavior>().transform;
        float min = 0, max = 0;
        // Samples the yaw over 400 frames, folded to signed degrees by SmallestDelta so that a
        // turn left of 0 reads as negative rather than near 360; both extremes must reach about 20
        // degrees.
        for (int i = 0; i < 400; i++)
        {
            Host.Frame();
            float yaw = Angle.SmallestDelta(0, root.rotation.eulerAngles.y);
            min = Mathf.Min(min, yaw);
            max = Mathf.Max(max, yaw);
        }
        Assert.InRange(min, -20.01f, -19.9f);
        Assert.InRange(max, 19.9f, 20.01f);

        Host.Find<FirstMenuUI>().OnQuitClicked();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void LevelSelectListsTheLevelsAndLoadsTheChosenOne()
    {
        World.Home();
        var first = Host.Find<FirstMenuUI>();
        first.OnSelectLevelClicked();
        Host.Frame();
        var buttons = Host.FindAll<LevelButtonUI>();
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(new[] { "Downtown" }, buttons.ConvertAll(b => b.GetComponentInChildren<Text>().text));
        // Focus moves to the first level button so the keyboard or gamepad can pick it at once.
        Assert.Same(buttons[0].GetComponent<Button>(), Selectable.CurrentSelected);

        Host.Find<LevelSelectionMenuUI>().OnBackClicked();
        Host.Frame();
        Assert.True(first.gameObject.activeSelf);
        // Going back restores both the first menu and its focus on the select button.
        Assert.Equal("SelectLevelButton", Selectable.CurrentSelected.name);

        first.OnSelectLevelClicked();
        Host.Frame();
        buttons[0].Click();
        // Two frames pass before the active scene is checked; a requested scene load is carried
        // out by the host only at the end of a frame.
        Host.Frame();
        Host.Frame();
        Assert.Equal(Scenes.Level, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The level clock starts at 90 seconds, shown as 1:30; the range allows for the frames
        // already run.
        Assert.InRange(Host.Find<LevelTimerBehavior>().Timer.RemainingTime(), 89.9f, 90f);
        Assert.Equal("1:30", World.Text("LevelTimer"));
        // The level's hook must reference the very SaveDataController found in the scene, so the
        // save data loaded at home is the one the level uses.
        Assert.Same(Host.Find<SaveDataController>(), Host.Find<SaveDataHook>().SaveDataController);

        Host.Find<EventController>().ReturnToHome();
        Host.Frame();
        Host.Frame();
        Assert.Equal(Scenes.Home, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Going home leaves no TripManager behind.
        Assert.Empty(Host.FindAll<TripManager>());
    }

    [Fact]
    public void SettingsSetTheMixerAndAreSavedAndLoadedOnTheNextStart()
    {
        string file = World.Home();
        Assert.Equal(-20f, World.Mixer("MasterVolume"), 3);
        Host.Find<FirstMenuUI>().OnSettingsClicked();
        var sfx = Host.Find<AudioSliderUI>("SFX");
        sfx.OnValueChanged(); // as the slider calls it when OnEnable sets its value, before Start
        Host.Frame();
        // The early call must not overwrite the stored value: after Start the slider shows the
        // saved -0.5.
        Assert.Equal(-0.5f, sfx.Slider.value);
        sfx.Slider.value = -0.25f;
        sfx.OnValueChanged();
        // The new value -0.25 times 80 gives -20 dB.
        Assert.Equal(-20f, World.Mixer("SFXVolume"), 3);
        Assert.Equal(-0.25f, Host.Find<SaveDataFields>().SFXVolume);
        // The change reaches the save data at once, but the file is written only when the menu
        // closes.
        Assert.False(File.Exists(file));
        Host.Find<SettingsUI>().CloseMenu();
        Assert.Contains("\"SFXVolume\":-0.25", File.ReadAllText(file));

        // The next start loads them; then from the pause panel in a level, on the save data kept across scenes.
        World.Level(keepSaves: true);
        Assert.Equal(-20f, World.Mixer("SFXVolume"), 3);
        Host.Find<PauseUI>().OpenSettings();
        Host.Frame();
        var music = Host.Find<AudioSliderUI>("Music");
        // Music was never changed, so its slider still shows -0.5.
        Assert.Equal(-0.5f, music.Slider.value);
        music.Slider.value = -1f;
        music.OnValueChanged();
        // -1 times 80 gives -80 dB.
        Assert.Equal(-80f, World.Mixer("MusicVolume"), 3);
        Host.Find<SettingsUI>().CloseMenu();
        Assert.Contains("\"MusicVolume\":-1", File.ReadAllText(file));
        Assert.Empty(Host.Errors);
    }
}
