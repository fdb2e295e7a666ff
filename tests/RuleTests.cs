/*
 * Checks single rules of the game on objects built in isolation or in a fresh level: money and its
 * text, time and angle formatting, trip pay, color rotation, random spawning, timers under pause,
 * boost, the pedestrian ring graph, list serialization, the high score, camera and transform
 * helpers and grades. Most tests reset the host first so that objects from earlier tests are gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Builds the component on an inactive object and sets its private fields through Scenes.Set
    /// before activating it, so the values are in place before the component's activation callbacks
    /// run.
    /// </summary>
    static T Make<T>(params object[] fields) where T : Component
    {
        var go = Host.NewObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        Scenes.Set(c, fields);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Reads a private instance field by reflection; a wrong name makes GetField return null and
    /// the call throw NullReferenceException.
    /// </summary>
    static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    [Fact]
    public void MoneyKeepsCentsAndReadsAsDollars()
    {
        Host.Reset();
        var m = new Money(1234);
        // 1234 cents splits into 12 dollars and 34 cents; a negative amount carries the sign in
        // both parts, so -150 gives -1 and -50.
        Assert.Equal((12, 34), (m.dollars, m.cents));
        Assert.Equal((-1, -50), (new Money(-150).dollars, new Money(-150).cents));
        // 75 plus 50 cents carries into 1 dollar and 25 cents.
        Money sum = new Money(75) + new Money(50);
        Assert.Equal((1, 25), (sum.dollars, sum.cents));
        Assert.Equal("$12.34", MoneyTextUI.MoneyText(m));
        // Cents are padded to two digits: 305 reads $3.05.
        Assert.Equal("$3.05", MoneyTextUI.MoneyText(new Money(305)));
        var text = Host.NewObject("Score").AddComponent<Text>();
        var moneyText = text.gameObject.AddComponent<MoneyTextUI>();
        // The prefix and suffix wrap the money text written to the Text on the same object.
        Scenes.Set(moneyText, "textPrefix", "Score ", "textSuffix", "!");
        moneyText.Money = sum;
        Assert.Equal("Score $1.25!", text.text);
    }

    [Fact]
    public void TimeTextAndAnglesRound()
    {
        // Fractions of a second are dropped, not rounded: 125.7 reads 2:05 and 59.9 reads 0:59;
        // minutes are not padded.
        Assert.Equal("2:05", TimeTextUI.TimeText(125.7f));
        Assert.Equal("0:59", TimeTextUI.TimeText(59.9f));
        Assert.Equal("10:00", TimeTextUI.TimeText(600));
        // SmallestDelta gives the signed shortest turn from the first angle to the second: 350 to
        // 10 is +20, and a half turn either way gives +180.
        Assert.Equal(20, Angle.SmallestDelta(350, 10));
        Assert.Equal(-20, Angle.SmallestDelta(10, 350));
        Assert.Equal(180, Angle.SmallestDelta(0, 180));
        Assert.Equal(180, Angle.SmallestDelta(0, -180));
        // 200 maps to 20, while 90 stays 90.
        Assert.Equal(20, Angle.TopOrientedY(new Vector3(0, 200, 0)));
        Assert.Equal(90, Angle.TopOrientedY(new Vector3(0, 90, 0)));
    }

    [Fact]
    public void ScoreControllerPaysFareByDistanceAndTipBySpeed()
    {
        Host.Reset();
        var score = Make<ScoreController>();
        // A 3-4-5 trip of 50 m gets 20 s, 0.4 s per metre, and a fare of 10000 cents, 200 per
        // metre; the tip falls from 5000 at 5 s through 2500 at 7.5 s to 0 at 10 s, half the
        // limit, and stays 0 after.
        var trip = new Trip(Vector3.zero, new Vector3(30, 0, 40), 0);
        Assert.Equal(20f, score.CalcTripTimeLimit(trip), 4);
        var fast = score.CalcTripPay(trip, 5);
        Assert.Equal((10000, 5000), (fast.fare.TotalCents(), fast.tip.TotalCents()));
        Assert.Equal(2500, score.CalcTripPay(trip, 7.5f).tip.TotalCents());
        Assert.Equal(0, score.CalcTripPay(trip, 10).tip.TotalCents());
        Assert.Equal(0, score.CalcTripPay(trip, 60).tip.TotalCents());
        // A 10 m climb keeps 0.4 s per metre but pays 1500 cents per metre instead of 200.
        var up = new Trip(Vector3.zero, new Vector3(0, 10, 0), 0);
        Assert.Equal(4f, score.CalcTripTimeLimit(up), 4);
        Assert.Equal(15000, score.CalcTripPay(up, 10).fare.TotalCents());
    }

    [Fact]
    public void ColorsRotateToTheNextFreeOneAndRepeatOnlyWhenAllAreUsed()
    {
        Host.Reset();
        Color a = new Color(1, 0, 0), b = new Color(0, 1, 0), c = new Color(0, 0, 1);
        var tripManager = Make<TripManager>();
        var colors = Make<ColorController>("tripManager", tripManager, "colors", new List<Color> { a, b, c });
        // With the trip manager holding no trips, assignments continue the rotation a, b, c, a, b,
        // c whichever slot asks.
        Assert.Equal(new[] { a, b, c }, new[] { colors.AssignColor(0), colors.AssignColor(1), colors.AssignColor(2) });
        Assert.Equal(a, colors.AssignColor(1));
        Assert.Equal(b, colors.AssignColor(2));
        Assert.Equal(c, colors.AssignColor(0));
        // Color id 4 wraps to index 1 of three colors, which is b.
        Assert.Equal(b, colors.GetColorByColorID(4));
    }

    [Fact]
    public void RandomSpawnerHandsOutDistinctPointsAndThrowsWhenFull()
    {
        // A fixed seed makes the draws repeatable.
        UnityEngine.Random.InitState(3);
        var spawner = new RandomSpawner(3);
        var taken = new HashSet<int> { spawner.randomLocation(), spawner.randomLocation(), spawner.randomLocation() };
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, taken);
        // With all three points in use, a fourth draw throws.
        Assert.Equal("Ran out of locations to use", Assert.Throws<Exception>(() => spawner.randomLocation()).Message);
        spawner.UsedLocations[1] = false;
        // Freeing point 1 makes it the only possible result.
        Assert.Equal(1, spawner.randomLocation());
    }

    [Fact]
    public void TimersRunOnTheGameClockWhichStopsWhilePaused()
    {
        World.Level();
        var timer = new Timer(2);
        var ticks = new DiscreteIncrementTimer();
        ticks.ForcedUpdate();
        int count = 0;
        for (int i = 0; i < 50; i++) { Host.Frame(); if (ticks.Update()) count++; }
        // Fifty frames used 1 of the timer's 2 seconds, so each frame adds 0.02 s.
        Assert.Equal(1f, timer.RemainingTime(), 3);
        Assert.False(timer.Update());
        InputDevices.Press("<Keyboard>/escape");
        Host.Run(3);
        // Three seconds of paused frames leave the timer untouched.
        Assert.Equal(1f, timer.RemainingTime(), 1);
        InputDevices.Press("<Keyboard>/escape");
        for (int i = 0; i < 100; i++) { Host.Frame(); if (ticks.Update()) count++; }
        Assert.True(timer.Update());
        // 100 more frames pass its end: Update reports expiry and the remaining time clamps to 0.
        Assert.Equal(0f, timer.RemainingTime());
        Assert.Equal(3, count);
        timer.Reset();
        // Reset starts the full 2 s again.
        Assert.Equal(2f, timer.RemainingTime());
    }

    [Fact]
    public void BoostBurnsDownToEmptyAndRefusesAPickupWhenFull()
    {
        Host.Reset();
        var boost = Make<PlayerBoostBehavior>();
        // A new boost starts full, so a pickup is refused.
        Assert.False(boost.ConsumeBoostCollectable());
        Assert.Equal(0.3f, boost.Burn(0.3f), 4);
        // Burn returns what was actually burnt: only the 0.7 left of a request for 1.
        Assert.Equal(0.7f, boost.Burn(1f), 4);
        Assert.Equal(0f, boost.Percent());
        Assert.True(boost.ConsumeBoostCollectable());
        // A pickup adds 0.1.
        Assert.Equal(0.1f, boost.Percent(), 4);
        // A negative burn refills, taking 0.1 to 0.95; the next pickup is still accepted and caps
        // the boost at 1.
        boost.Burn(-0.85f);
        Assert.True(boost.ConsumeBoostCollectable());
        Assert.Equal(1f, boost.Percent());
    }

    [Fact]
    public void RingGraphNextNodeGoesOnAndTurnsBackWithoutHits()
    {
        World.Level();
        var rings = Host.Find<PedestrianRingsBehavior>();
        // Ten calls give the same node each time, so a random choice here would show up.
        for (int i = 0; i < 10; i++) Assert.Equal(2, rings.NextNode(0, 1));
        Assert.Contains(rings.NextNode(3), new short[] { 0, 2 });
        var nodeHits = new BitArray(5);
        var active = new PedestrianRingsBehavior.ActiveEdges(new List<PedestrianRingsBehavior.EdgeData>(), new List<float>(), 0, new BitArray(4), nodeHits);
        // Without a recorded hit at node 2 the active-edge overload turns back to 0; once node 2
        // has a hit it goes on to 2.
        Assert.Equal(0, rings.NextNode(active, 0, 1));
        nodeHits[2] = true;
        Assert.Equal(2, rings.NextNode(active, 0, 1));

        // Without the link from node 3 back to node 0, node 0 is a dead end: the walker turns back.
        Host.FindAll<PedestrianRingNodeMappingBehavior>()[3].Neighbors.RemoveAt(1);
        Host.Find<PedestrianRingCollection>().Bake();
        // Runs on a task with a 2 s wait, so a walk that never ends fails the test instead of
        // hanging it.
        var walk = System.Threading.Tasks.Task.Run(() => rings.NextNode(1, 0));
        Assert.True(walk.Wait(2000));
        Assert.Equal(1, walk.Result);
    }

    [Fact]
    public void ListOfArraysFlattensAndTheHighScoreOnlyRises()
    {
        var list = new ListOfArrays<int> { new[] { 1, 2 }, new int[0], new[] { 3 } };
        list.OnBeforeSerialize();
        Assert.Equal(new List<int> { 1, 2, 3 }, Field(list, "values"));
        // The arrays are flattened into values with each length kept, including 0 for the empty
        // array.
        Assert.Equal(new List<int> { 2, 0, 1 }, Field(list, "lengths"));
        var copy = new ListOfArrays<int>();
        ((List<int>)Field(copy, "values")).AddRange(new[] { 1, 2, 3 });
        ((List<int>)Field(copy, "lengths")).AddRange(new[] { 2, 0, 1 });
        copy.OnAfterDeserialize();
        Assert.Equal(new[] { new[] { 1, 2 }, new int[0], new[] { 3 } }, copy);
        // Reading back rebuilds the arrays from the lengths and empties values.
        Assert.Empty((List<int>)Field(copy, "values"));
        list.OnAfterDeserialize(); // the same object read back after it was written
        // The same object read back gives the same three arrays, not appended copies.
        Assert.Equal(new[] { new[] { 1, 2 }, new int[0], new[] { 3 } }, list);

        Host.Reset();
        var saveData = Make<SaveDataFields>("HighScore", 4200);
        // A lower score leaves the high score as it is; a higher one replaces it.
        saveData.MaybeUpdateHighScore(100);
        Assert.Equal(4200, saveData.HighScore);
        saveData.MaybeUpdateHighScore(5000);
        Assert.Equal(5000, saveData.HighScore);
    }

    [Fact]
    public void HelpersMeasureCamerasSetLayersAndClearChildren()
    {
        Host.Reset();
        var cam = Host.NewObject("Map").AddComponent<Camera>();
        cam.orthographicSize = 5;
        cam.aspect = 2;
        cam.transform.position = new Vector3(1, 2, 3);
        // Orthographic size 5 is half the height, so the height is 10 and the width 10 times
        // aspect 2 is 20; the bounds centre on the camera with zero depth.
        Assert.Equal(10f, cam.Height());
        Assert.Equal(new Vector2(20, 10), cam.Dimensions());
        Assert.Equal(new Vector2(10, 5), cam.HalfDimensions());
        Bounds bounds = cam.Bounds();
        Assert.Equal((new Vector3(1, 2, 3), new Vector3(10, 5, 0)), (bounds.center, bounds.extents));

        var root = Host.NewObject("Root");
        var child = Host.NewObject("Child");
        child.transform.SetParent(root.transform);
        var grandchild = Host.NewObject("Grandchild");
        grandchild.transform.SetParent(child.transform);
        grandchild.SetActive(false);
        Host.NewObject("Second").transform.SetParent(root.transform);
        LayerUtility.SetLayerRecursively(root, 8);
        // The layer reaches the inactive grandchild too.
        Assert.Equal(new[] { 8, 8, 8 }, new[] { root.layer, child.layer, grandchild.layer });

        root.transform.DestroyAllChildrenImmediate();
        Assert.Equal(0, root.transform.childCount);
        // The children are destroyed at once, so childCount is 0 straight away and the destroyed
        // objects compare equal to null, as Unity objects do.
        Assert.True(child == null && grandchild == null);
    }

    [Fact]
    public void GraderGivesAToFByShareOfMaxScore()
    {
        Host.Reset();
        // With maxScore 1000 each score reads directly as a share: 900 is an A, 899 falls to B and
        // 599 is an F.
        var grader = Make<GraderController>("maxScore", 1000f);
        Assert.Equal(new[] { GraderController.Grade.A, GraderController.Grade.B, GraderController.Grade.B, GraderController.Grade.C, GraderController.Grade.D, GraderController.Grade.F },
            new[] { 900, 899, 850, 700, 650, 599 }.Select(s => grader.calcGrade(s)));
    }
}
