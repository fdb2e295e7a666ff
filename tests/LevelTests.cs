/*
 * Plays the level scene through World.Level, the Pilot input helper and Host.Run or Host.Frame,
 * and checks flight, crashes, taxi trips, trip timeout, the level's end, pause, music and the
 * minimap. Each test starts a fresh level, optionally from a given save JSON, with the save file
 * kept, or with a hook run before Start. Assertions read component state such as enabled flags,
 * isPlaying, colors and positions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Reads the main color of a trip object's sky beam from the material of the beam's
    /// MeshRenderer, queried as _BaseColor.
    /// </summary>
    static Color BeamColor(Component c) => c.GetComponentInChildren<SkybeamBehavior>().GetComponentInChildren<MeshRenderer>().material.GetColor("_BaseColor");
    /// <summary>
    /// Drops the height so that map positions compare only in the horizontal plane.
    /// </summary>
    static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

    [Fact]
    public void FlyingLiftsTurnsThrustsAndBoostsWhileTheCamerasFollow()
    {
        World.Level();
        Rigidbody heli = Pilot.Heli;
        var rotorSound = Host.Find<PlayerRotorBehavior>().audioSource;
        // The heli starts on the ground with its rotor sound at pitch 0.
        Assert.True(Pilot.Grounded);
        Assert.Equal(0f, rotorSound.pitch);

        InputDevices.Set(Pilot.Propel, 1f);
        // Holding propel for 1.5 s must lift it above 3 m and raise the rotor pitch to at least
        // 0.6.
        Host.Run(1.5f);
        Assert.True(heli.position.y > 3, $"height {heli.position.y}");
        Assert.False(Pilot.Grounded);
        Assert.True(rotorSound.pitch >= 0.6f, $"pitch {rotorSound.pitch}");

        InputDevices.Set(Pilot.Stick, new Vector2(0, 1));
        Host.Run(1);
        Assert.True(heli.velocity.z > 3, $"velocity {heli.velocity}");
        // eulerAngles.x runs 0 to 360, so SmallestDelta turns it into a signed pitch, which must
        // be 5 to 15 degrees forward.
        Assert.InRange(Angle.SmallestDelta(0, heli.rotation.eulerAngles.x), 5, 15.01f);

        InputDevices.Set(Pilot.Stick, new Vector2(1, 0));
        Host.Run(0.5f);
        // Half a second of stick right must turn the heading to between 10 and 120 degrees.
        Assert.InRange(heli.rotation.eulerAngles.y, 10, 120);

        InputDevices.Set(Pilot.Boost, 1f);
        Host.Run(0.5f);
        // Half a second of boost leaves 90 to 99 percent of it, shrinks the gauge's first child
        // below 199 in height and starts the left boost particles.
        Assert.InRange(Host.Find<PlayerBoostBehavior>().Percent(), 0.9f, 0.99f);
        Assert.True(Host.Find<BoostGaugeUI>().transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y < 199);
        Assert.True(Host.Find<ParticleSystem>("BoostL").isPlaying);
        Pilot.Release();
        Host.Frame();

        Vector3 h = heli.position;
        // The chase camera stays about 10 m from the heli, the map camera and player icon stay
        // over it, and the spawn radius centre stays 4 to 6 m from its x and z.
        Assert.InRange(Vector3.Distance(Host.Find<CameraBehavior>().transform.position, h), 9.5f, 10.5f);
        Assert.InRange((Flat(h) - Flat(Host.Find<MapCameraBehavior>().transform.position)).magnitude, 0, 0.5f);
        Assert.InRange((Flat(h) - Flat(Host.Find<PlayerIconUI>().transform.position)).magnitude, 0, 0.5f);
        Assert.InRange(Vector3.Distance(Host.Find<SpawnRadiusController>().SpawnRadiusPosition, new Vector2(h.x, h.z)), 4, 6);

        // Beside the building (its side at x -55), the rotor's bumper 0.8 m into the wall pushes it off.
        World.Place(new Vector3(-53.8f, 8, -60));
        heli.rotation = Quaternion.identity;
        Host.Run(1);
        Assert.True(Host.Find<ParticleSystem>("Sparks").isPlaying);
        // The bumper's contact shows sparks and pushes the heli out from -53.8 to between -53.7
        // and -53.
        Assert.InRange(heli.position.x, -53.7f, -53f);
    }

    [Fact]
    public void DroppingToTheGroundBouncesAndStunsAndAPadLandingIsGrounded()
    {
        World.Level();
        // Starts airborne at 8 m, flies forward for 0.3 s and then lets go so the heli falls.
        World.Place(new Vector3(20, 8, -20));
        var controls = Host.Find<PlayerControls>();
        var smoke = Host.Find<ParticleSystem>("Smoke");
        InputDevices.Set(Pilot.Stick, new Vector2(0, 1));
        Host.Run(0.3f);
        Pilot.Release();
        // Runs frames until the impact stun disables the controls, capped at 300 so the test
        // cannot hang.
        for (int i = 0; i < 300 && controls.enabled; i++) Host.Frame();
        Assert.False(controls.enabled);
        Assert.True(smoke.isPlaying);
        Host.Frame();
        // One frame later the heli moves upward: the ground bounced it.
        Assert.True(Pilot.Heli.velocity.y > 0);
        // After 2.1 s more the stun is over, the controls are back and the smoke has stopped.
        Host.Run(2.1f);
        Assert.True(controls.enabled);
        Assert.False(smoke.isPlaying);

        // Landing on trip point 3 counts as grounded, at a resting height of 1 to 1.2 m.
        Assert.True(Pilot.FlyTo(Scenes.TripPoints[3]));
        Assert.True(Pilot.Grounded);
        Assert.InRange(Pilot.Heli.position.y, 1f, 1.2f);
    }

    [Fact]
    public void ATaxiTripPaysFareAndTipAndTheCustomerWaitsAgain()
    {
        World.Level();
        var customer = Host.Find<CustomerBehavior>();
        var colors = Host.Find<ColorController>();
        var score = Host.Find<ScoreController>();
        var cargo = Host.Find<PlayerCargo>();
        Vector3 from = customer.transform.position, to = customer.Destination;
        Assert.Contains(from, Scenes.TripPoints);
        Assert.NotNull(customer.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh);
        // The first customer takes color 0, shown on its beam.
        Assert.Equal(colors.GetColor(0), BeamColor(customer));

        Assert.True(Pilot.Pickup(customer));
        Color color = colors.GetColor(0);
        var trip = Host.Find<TripManager>().currentTrips().Single();
        Timer tripTimer = Host.Find<TripTimerBehavior>().Timers[0];
        // Boarding makes exactly one trip, and its timer's remaining plus elapsed time equals the
        // limit from CalcTripTimeLimit.
        Assert.Equal(score.CalcTripTimeLimit(trip), tripTimer.RemainingTime() + tripTimer.ElapsedTime(), 3);
        var destination = Host.Find<DestinationController>().DestinationObjs[0];
        Assert.True(destination.gameObject.activeSelf);
        Assert.Equal(to, destination.transform.position);
        Assert.Equal(color, BeamColor(destination));
        var slot = Host.Find<CargoSlotUI>();
        Assert.Equal(color, slot.GetComponent<Image>().color);
        // The cargo slot shows the trip color and the texture rendered by the customer display.
        Assert.Same(Host.Find<CustomerDisplayBehavior>().Texture, slot.GetComponentInChildren<RawImage>().texture);
        Host.Run(1);
        // The fare shown after one second must match CalcTripPay at the current game time.
        var pay = score.CalcTripPay(trip, TimeController.Time);
        Assert.Equal("Fare " + MoneyTextUI.MoneyText(pay.fare), World.Text("Fare"));
        float remaining = Host.Find<TripTimerBehavior>().RemainingTime(0);
        // The display was written on an earlier frame and TimeText drops fractions, so it may read
        // one second more than the time read now.
        Assert.Contains(World.Text("Display"), new[] { TimeTextUI.TimeText(remaining), TimeTextUI.TimeText(remaining + 1) });

        var paid = new Money[2];
        // Captures the fare and tip passed to ScoreIncreased when the trip is paid.
        score.ScoreIncreased += (fare, tip) => paid = new[] { fare, tip };
        // Flies to the destination, with 60 as the limit, until the score turns positive.
        Assert.True(Pilot.FlyTo(to, 60, () => score.Score > 0));
        Assert.Equal(pay.fare, paid[0]);
        // The fare matches the estimate made before the flight, and a trip flown in time earns a
        // positive tip.
        Assert.True(paid[1].TotalCents() > 0);
        pay = new ScoreController.TripPay(paid[0], paid[1]);
        // Score holds cents: fare plus tip.
        Assert.Equal(pay.fare.TotalCents() + pay.tip.TotalCents(), score.Score);
        Assert.Equal(MoneyTextUI.MoneyText(new Money(score.Score)), World.Text("ScoreText"));
        Assert.Equal("+" + MoneyTextUI.MoneyText(pay.fare) + "\n +" + MoneyTextUI.MoneyText(pay.tip) + " tip", World.Text("ChangeText"));
        // After delivery the cargo has room again and the customer waits at another trip point
        // under a new color.
        Assert.True(cargo.HasSpace());
        Assert.True(customer.gameObject.activeSelf);
        Assert.Contains(customer.transform.position, Scenes.TripPoints);
        Assert.NotEqual(from, customer.transform.position);
        Assert.NotEqual(color, BeamColor(customer));
        Assert.False(destination.gameObject.activeSelf);
        Assert.Empty(Host.Errors);

        // Two customers boarding at different times keep their own start times.
        World.Level(beforeStart: () => Scenes.Set(Host.Find<TripManager>(), "customerCount", 2));
        var customers = Host.FindAll<CustomerBehavior>();
        Assert.True(Pilot.Pickup(customers[0]));
        Assert.True(customers[1].gameObject.activeSelf);
        Host.Run(1);
        Assert.True(Pilot.Pickup(customers[1]));
        var trips = Host.Find<TripManager>().currentTrips();
        // The second pickup follows one second of running, so its start time must be more than 1 s
        // later than the first.
        Assert.True(trips[1].TimeStarted - trips[0].TimeStarted > 1, $"{trips[0].TimeStarted} {trips[1].TimeStarted}");
    }

    [Fact]
    public void ATripFailsWhenItsTimerRunsOut()
    {
        World.Level();
        var customer = Host.Find<CustomerBehavior>();
        Assert.True(Pilot.Pickup(customer));
        // The trip point nearest the heli is where the customer was picked up.
        Vector3 pickup = Scenes.TripPoints.OrderBy(p => Vector3.Distance(p, Pilot.Heli.position)).First();
        float limit = Host.Find<TripTimerBehavior>().RemainingTime(0);
        // Runs just past the trip's remaining time so it expires.
        Host.Run(limit + 0.1f);

        Assert.Empty(Host.Find<TripManager>().currentTrips());
        Assert.True(customer.gameObject.activeSelf);
        // The failed customer waits again elsewhere.
        Assert.NotEqual(pickup, customer.transform.position);
        Assert.True(Host.Find<PlayerCargo>().HasSpace());
        Assert.False(Host.Find<DestinationController>().DestinationObjs[0].gameObject.activeSelf);
        var slot = Host.Find<CargoSlotUI>();
        Assert.False(slot.transform.GetChild(0).gameObject.activeSelf);
        // The empty cargo slot hides its icon and turns grey.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), slot.GetComponent<Image>().color);
        Assert.False(Host.Find<CurrentTripUI>().gameObject.activeSelf);
        Assert.False(Host.Find<TripShortestTimerUI>().transform.GetChild(0).gameObject.activeSelf);
        // A failed trip pays nothing.
        Assert.Equal(0, Host.Find<ScoreController>().Score);
    }

    [Fact]
    public void TheLevelEndsWithTheScoreSavedAsHighScoreThenReplaysOrGoesHome()
    {
        // HighScore 0 lets any earned score become the high score; the volumes -0.1, -0.2 and -0.3
        // are checked at home as -8, -16 and -24 dB.
        string file = World.Level(saveJson: "{\"SaveDataVersion\":1,\"HighScore\":0,\"Settings\":{\"MasterVolume\":-0.1,\"SFXVolume\":-0.2,\"MusicVolume\":-0.3}}");
        var customer = Host.Find<CustomerBehavior>();
        var score = Host.Find<ScoreController>();
        Assert.True(Pilot.Pickup(customer));
        Assert.True(Pilot.FlyTo(customer.Destination, 60, () => score.Score > 0));
        var panel = Host.Find<LevelOverUI>().transform.GetChild(0).gameObject;
        Assert.False(panel.activeSelf);
        // Runs frames, capped at 5000, until the level-over panel shows once the 90 s clock runs
        // out.
        for (int i = 0; i < 5000 && !panel.activeSelf; i++) Host.Frame();

        Assert.True(panel.activeSelf);
        Assert.InRange(TimeController.Time, 89.9f, 90.1f);
        Assert.Equal("Final Score: " + MoneyTextUI.MoneyText(new Money(score.Score)), World.Text("FinalScore"));
        // The final score was written to the file as the new high score.
        Assert.Contains($"\"HighScore\":{score.Score}", File.ReadAllText(file));

        // Replay reloads the level: after two frames a new ScoreController exists and the clock is
        // back at 90 s.
        Host.Find<EventController>().ReplayLevel();
        Host.Frame();
        Host.Frame();
        Assert.NotSame(score, Host.Find<ScoreController>());
        Assert.InRange(Host.Find<LevelTimerBehavior>().Timer.RemainingTime(), 89.9f, 90f);
        Assert.False(Host.Find<LevelOverUI>().transform.GetChild(0).gameObject.activeSelf);

        Host.Find<EventController>().ReturnToHome();
        Host.Frame();
        Host.Frame();
        Assert.Equal("High Score: " + MoneyTextUI.MoneyText(new Money(score.Score)), World.Text("HighScore"));
        // Rounding to three places keeps float noise out of the comparison of the scaled volumes.
        Assert.Equal(new[] { -8f, -16f, -24f }, new[] { "Master", "SFX", "Music" }.Select(n => (float)System.Math.Round(World.Mixer(n + "Volume"), 3)));
        Host.Find<FirstMenuUI>().OnSettingsClicked();
        Host.Frame();
        var music = Host.Find<AudioSliderUI>("Music");
        // The slider opens at the saved -0.3.
        Assert.Equal(-0.3f, music.Slider.value);
        music.Slider.value = 0.25f;
        music.OnValueChanged();
        Host.Find<SettingsUI>().CloseMenu();
        // Closing settings writes the new music volume into the same file.
        Assert.Contains("\"MusicVolume\":0.25", File.ReadAllText(file));
        Assert.Empty(Host.Errors);

        World.Level();
        // ExitGame asks the host to quit.
        Host.Find<EventController>().ExitGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PauseFreezesEveryPartAndTheNextPressRestoresIt()
    {
        World.Level();
        // A trip is running and the heli is climbing, so the pause has moving state to freeze.
        Assert.True(Pilot.Pickup(Host.Find<CustomerBehavior>()));
        InputDevices.Set(Pilot.Propel, 1f);
        Host.Run(0.5f);
        Rigidbody heli = Pilot.Heli;
        Vector3 velocity = heli.velocity, position = heli.position;
        var car = Host.Find<GroundVehicleBehavior>().GetComponent<Rigidbody>();
        Vector3 carPosition = car.position;

        // Escape opens the pause; the same key pressed again resumes.
        InputDevices.Press("<Keyboard>/escape");
        Host.Run(1);
        Assert.True(Host.Find<PauseController>().IsPaused);
        Assert.True(Host.Find<PauseUI>().transform.GetChild(0).gameObject.activeSelf);
        // While paused the game clock stands still through a whole second of frames.
        float clock = TimeController.Time;
        Host.Run(1);
        Assert.Equal(clock, TimeController.Time);
        Assert.True(heli.isKinematic);
        // The height has moved by only one 0.02 s step of the earlier climb, so the heli froze
        // right after the press.
        Assert.Equal(position.y + velocity.y * 0.02f, heli.position.y, 1);
        Assert.False(Host.Find<PlayerControls>().enabled);
        Assert.False(Host.Find<CameraBehavior>().enabled);
        Assert.False(Host.Find<CustomerBehavior>().enabled);
        Assert.False(Host.Find<CustomerDisplayBehavior>().GetComponentInChildren<Animator>().enabled);
        Assert.Equal(carPosition, car.position);
        // Every attack heli's body is kinematic, the pedestrians are stopped, the effects are
        // paused and the destructibles' colliders are off.
        Assert.All(Host.FindAll<AttackHeliBehavior>(), h => Assert.True(h.GetComponentInChildren<Rigidbody>().isKinematic));
        Assert.False(Host.Find<PedestrianController>().enabled);
        Assert.All(Host.Find<FXPauser>().GetComponentsInChildren<ParticleSystem>(), p => Assert.False(p.isPlaying));
        Assert.All(Host.Find<DestructiblesPauser>().GetComponentsInChildren<Collider>(), c => Assert.False(c.enabled));

        InputDevices.Press("<Keyboard>/escape");
        Host.Frame();
        Assert.False(Host.Find<PauseController>().IsPaused);
        Assert.False(heli.isKinematic);
        // Resuming restores the dynamic body together with its upward velocity, so the climb
        // continues.
        Assert.True(heli.velocity.y > 0);
        Assert.True(Host.Find<PlayerControls>().enabled);
        Assert.All(Host.Find<FXPauser>().GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Host.Run(0.5f);
        Assert.True(TimeController.Time > clock);
        Assert.NotEqual(carPosition, car.position);
        Assert.All(Host.FindAll<AttackHeliBehavior>(), h => Assert.False(h.GetComponentInChildren<Rigidbody>().isKinematic));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MusicSchedulesTheSecondClipWhenTheFirstEnds()
    {
        World.Level();
        var music = Host.Find<MusicController>();
        Assert.True(music.audioSource1.isPlaying && music.audioSource2.isPlaying);
        Assert.NotSame(music.audioSource1.clip, music.audioSource2.clip);
        // The second clip is scheduled one first-clip length after the first on the dspTime clock,
        // which follows the game clock here.
        Assert.Equal(music.audioSource1.clip.length, music.audioSource2.ScheduledTime - music.audioSource1.ScheduledTime, 3);
    }

    [Fact]
    public void MinimapShowsCustomersAndDestinationsInTheirColors()
    {
        World.Level();
        var customer = Host.Find<CustomerBehavior>();
        var colors = Host.Find<ColorController>();
        var customerIcons = Host.Find<CustomerIconsUI>().transform;
        var destinationIcons = Host.Find<DestinationIconsUI>().transform;
        // Child 0 is the customer's map icon and child 1 its edge arrow.
        Transform location = customerIcons.GetChild(0), arrow = customerIcons.GetChild(1);
        Assert.True(location.gameObject.activeSelf);
        Assert.Equal(Flat(customer.transform.position), Flat(location.position));
        Assert.Equal(colors.GetColor(0), location.GetComponent<SpriteRenderer>().color);
        float far = Flat(customer.transform.position - Host.Find<MapCameraBehavior>().transform.position).magnitude;
        // The arrow shows only when the customer is more than 45 units from the map camera
        // horizontally.
        Assert.Equal(far > 45, arrow.gameObject.activeSelf);
        Assert.False(destinationIcons.GetChild(0).gameObject.activeSelf);

        Assert.True(Pilot.Pickup(customer));
        Host.Frame();
        // After pickup the customer icon hides and the destination icon appears.
        Assert.False(location.gameObject.activeSelf);
        Transform destination = destinationIcons.GetChild(0), destinationArrow = destinationIcons.GetChild(1);
        Assert.True(destination.gameObject.activeSelf);
        Assert.Equal(Flat(customer.Destination), Flat(destination.position));
        Assert.Equal(colors.GetColor(0), destinationArrow.GetChild(0).GetComponent<SpriteRenderer>().color);
        Vector3 toDestination = Flat(customer.Destination - Host.Find<MapCameraBehavior>().transform.position);
        Assert.True(destinationArrow.gameObject.activeSelf);
        // The arrow sits 45 units from the map camera towards the destination; a destination 90
        // units east puts it 45 units east.
        Assert.Equal(Flat(Host.Find<MapCameraBehavior>().transform.position) + toDestination.normalized * 45, Flat(destinationArrow.position));
    }
}
