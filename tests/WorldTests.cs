/*
 * Runs the first level through World.Level and checks its gameplay systems against fixed positions
 * and counts: ground traffic, attack helicopters, boost pickups, destructibles, pedestrians and a
 * stacked building. Each test starts from a fresh home scene with the same random seed that
 * World.Home sets. It then moves the helicopter with World.Place or sets input through
 * InputDevices, and steps frames with Host. Assertions read component state directly, such as
 * enabled flags, rigidbody constraints and velocities, and some also require Host.Errors to stay
 * empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Candidate spawn points for the attack helicopters; the test requires each helicopter to sit
    /// on one of these and the two to differ.
    /// </summary>
    static readonly Vector3[] HeliSpawns = { new Vector3(200, 20, 0), new Vector3(260, 20, 0), new Vector3(200, 20, 60), new Vector3(260, 20, 60) };
    /// <summary>
    /// Four boost spawn points along z = -100, stepping 20 in x: -100, -120, -140 and -160.
    /// </summary>
    static readonly Vector3[] BoostSpawns = Enumerable.Range(0, 4).Select(i => new Vector3(-100 - 20 * i, 10, -100)).ToArray();

    [Fact]
    public void GroundTrafficDrivesItsLinesRoundRobinAndKnocksTheHelicopter()
    {
        World.Level();
        var cars = Host.FindAll<GroundVehicleBehavior>();
        Assert.Equal(2, cars.Count);
        Assert.Equal(new Vector3(100, 0, -150), cars[0].End);
        Assert.Equal(new Vector3(-100, 0, -160), cars[1].End);
        Host.Run(1.5f);
        Assert.True(cars[0].transform.position.x > -90 && cars[1].transform.position.x < 90);
        Assert.Equal(LayerMask.NameToLayer("Ground Vehicle"), cars[0].gameObject.layer);

        bool reachedEnd = false;
        // Steps until the first car has passed x = 90 and then come back below 0, capped at 1500
        // frames so that a stuck car fails the next assertion instead of hanging.
        for (int i = 0; i < 1500 && !(reachedEnd && cars[0].transform.position.x < 0); i++)
        {
            Host.Frame();
            reachedEnd |= cars[0].transform.position.x > 90;
        }
        // The car is back near x = -100 while End is still (100, 0, -150), so it has begun the
        // same line again.
        Assert.InRange(cars[0].transform.position.x, -100.5f, -98);
        Assert.Equal(new Vector3(100, 0, -150), cars[0].End);

        Host.Run(2);
        Vector3 car = cars[0].transform.position;
        // Sets the helicopter 2.5 units beside the car at low height; after two frames its
        // controls must be off and its upward speed above 5.
        World.Place(new Vector3(car.x + 2.5f, 0.5f, car.z));
        Host.Frame();
        Host.Frame();
        Assert.False(Host.Find<PlayerControls>().enabled);
        Assert.True(Pilot.Heli.velocity.y > 5, $"knock {Pilot.Heli.velocity}");
    }

    [Fact]
    public void AttackHelicoptersChaseFromBelowExplodeStunAndComeBackElsewhere()
    {
        World.Level();
        var helis = Host.FindAll<AttackHeliBehavior>();
        Assert.Equal(2, helis.Count);
        Vector3 spawn = helis[0].transform.position;
        Assert.Contains(spawn, HeliSpawns);
        Assert.NotEqual(spawn, helis[1].transform.position);
        Assert.Contains(helis[1].transform.position, HeliSpawns);
        var chaser = helis[0].GetComponentInChildren<AttackHeliRBBehavior>();
        // The chasing child stays disabled until the helicopter comes near.
        Assert.False(chaser.enabled);

        // Placed 12 units above the spawn with three-quarter thrust, the chaser must switch on
        // within 0.3 s and be climbing.
        World.Place(spawn + new Vector3(0, 12, 0));
        InputDevices.Set(Pilot.Propel, 0.75f);
        Host.Run(0.3f);
        Assert.True(chaser.enabled);
        Assert.True(chaser.GetComponent<Rigidbody>().velocity.y > 0);

        var blast = helis[0].GetComponentInChildren<AttackHeliExplosionBehavior>(true);
        // The explosion child starts inactive and is found only because of the true argument;
        // waits up to 300 frames for it to activate.
        for (int i = 0; i < 300 && !blast.gameObject.activeSelf; i++) Host.Frame();
        Assert.True(blast.gameObject.activeSelf);
        // Two frames after the blast, the helicopter's velocity must have changed by more than 1
        // and its controls must be off.
        Vector3 before = Pilot.Heli.velocity;
        Host.Frame();
        Host.Frame();
        Assert.False(Host.Find<PlayerControls>().enabled);
        Assert.True((Pilot.Heli.velocity - before).magnitude > 1, $"push {before} -> {Pilot.Heli.velocity}");
        Pilot.Release();

        // Waits up to 200 frames for the blast to end; the helicopter must then be on a different
        // spawn point from its first one and from the other helicopter's, with its chaser disabled
        // again.
        for (int i = 0; i < 200 && blast.gameObject.activeSelf; i++) Host.Frame();
        Assert.False(blast.gameObject.activeSelf);
        Assert.Contains(helis[0].transform.position, HeliSpawns);
        Assert.NotEqual(spawn, helis[0].transform.position);
        Assert.NotEqual(helis[1].transform.position, helis[0].transform.position);
        Assert.False(chaser.enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BoostPickupsRefuelAndMoveUnlessTheTankIsFull()
    {
        World.Level();
        var pickups = Host.FindAll<BoostCollectableBehavior>();
        Assert.Equal(2, pickups.Count);
        Assert.All(pickups, p => Assert.Contains(p.transform.position, BoostSpawns));
        Assert.NotEqual(pickups[0].transform.position, pickups[1].transform.position);
        var boost = Host.Find<PlayerBoostBehavior>();

        // Touching a pickup while Percent is 1 must leave both the tank and the pickup unchanged.
        Vector3 full = pickups[1].transform.position;
        World.Place(full);
        Host.Run(0.1f);
        Assert.Equal(1f, boost.Percent());
        Assert.Equal(full, pickups[1].transform.position);

        // After Burn(0.5), collecting must bring Percent to 0.75 to three decimals and move the
        // pickup off both its old spot and the untouched pickup's spot.
        boost.Burn(0.5f);
        Vector3 at = pickups[0].transform.position;
        World.Place(at);
        Host.Run(0.1f);
        Assert.Equal(0.75f, boost.Percent(), 3);
        Assert.Contains(pickups[0].transform.position, BoostSpawns);
        Assert.NotEqual(at, pickups[0].transform.position);
        Assert.NotEqual(full, pickups[0].transform.position);
    }

    [Fact]
    public void DestructiblesBreakLooseOnAHardHitAndResetFarFromThePlayer()
    {
        World.Level();
        var crate = Host.FindAll<DestructibleBehavior>()[0];
        var rb = crate.GetComponent<Rigidbody>();
        Vector3 spawn = rb.position;
        Assert.Equal(RigidbodyConstraints.FreezeAll, rb.constraints);

        // Starts 2.6 units to the crate's left, moving toward it at 4 units/s; the hit must clear
        // all constraints, and a second push must then move the crate.
        World.Place(spawn + new Vector3(-2.6f, 0.5f, 0));
        Pilot.Heli.velocity = new Vector3(4, 0, 0);
        Host.Run(0.3f);
        Assert.Equal(RigidbodyConstraints.None, rb.constraints);
        Pilot.Heli.velocity = new Vector3(3, 0, 0);
        Host.Run(0.3f);
        Assert.NotEqual(spawn, rb.position);

        // At 150 units away, a single frame must put the crate back at its spawn, frozen again.
        World.Place(spawn + new Vector3(150, 5, 0));
        Host.Frame();
        Assert.Equal(spawn, rb.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, rb.constraints);
    }

    [Fact]
    public void PedestriansSpawnOnTheRingEdgesInTheSpawnCircleWalkAndReturnToThePool()
    {
        World.Level();
        var rings = Host.Find<PedestrianRingsBehavior>();
        Assert.Equal(4, rings.transform.childCount);
        Assert.Equal(new Vector3(-150, 0, 100), rings.NodePos(0));
        var pedestrians = Host.FindAll<PedestrianBehavior>();
        Assert.Equal(8, pedestrians.Count);
        Assert.All(pedestrians, p => Assert.False(p.gameObject.activeSelf));

        // (-130, 120) is the middle of the square spanning x -150 to -110 and z 100 to 140, and
        // one frame there must activate all eight pooled pedestrians.
        World.Place(new Vector3(-130, 30, 120));
        InputDevices.Set(Pilot.Propel, 0.75f);
        Host.Frame();
        var walking = pedestrians.Where(p => p.gameObject.activeSelf).ToList();
        Assert.Empty(Host.Errors);
        Assert.Equal(8, walking.Count);
        foreach (var p in walking)
        {
            Vector3 at = p.transform.position;
            bool near(float a, float b) => System.Math.Abs(a - b) < 0.1f;
            // On an edge means lying within 0.1 of x = -150 or -110 with z in range, or within 0.1
            // of z = 100 or 140 with x in range.
            bool onEdge = (near(at.x, -150) || near(at.x, -110)) && at.z >= 100 && at.z <= 140
                || (near(at.z, 100) || near(at.z, 140)) && at.x >= -150 && at.x <= -110;
            Assert.True(onEdge, $"pedestrian at {at}");
        }
        Vector3 first = walking[0].transform.position;
        Host.Run(1);
        Assert.NotEqual(first, walking[0].transform.position);

        // Flying to (100, 100), away from the square, must return every pedestrian to the inactive
        // pool within 1.5 s.
        World.Place(new Vector3(100, 30, 100));
        Host.Run(1.5f);
        Assert.All(pedestrians, p => Assert.False(p.gameObject.activeSelf));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ModelStackBuildsItsLayersAndSizesItsCollider()
    {
        World.Level();
        var building = Host.Find<ModelStackBehavior>();
        // Generate must leave exactly four child layers, at heights 0, 3, 6 and 9.
        building.Generate();
        Assert.Equal(4, building.transform.childCount);
        Assert.Equal(new[] { 0f, 3f, 6f, 9f }, Enumerable.Range(0, 4).Select(i => building.transform.GetChild(i).position.y));
        var box = building.GetComponent<BoxCollider>();
        // A height of 11 centred at 5.5 spans 0 to 11, two units above the top layer's base.
        Assert.Equal(11f, box.size.y);
        Assert.Equal(5.5f, box.center.y);
    }
}
