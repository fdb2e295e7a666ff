using System.Collections.Generic;
using UnityEngine;

public class AttackHeliController : PausableBehavior
{
    [SerializeField]
    private Transform attackHeliSpawnCollection;

    [SerializeField]
    private AttackHeliBehavior attackHeliPrefab;

    // Has to be set manually because may not be spawned at this point
    [SerializeField]
    private Rigidbody playerHeliRB;

    // Set how many vehicles there are on the fly
    [SerializeField]
    private int runtimeVehicleCount = 10;

    RandomSpawner randomSpawner;

    // collection of all start and end lines we can spawn with
    List<TransformStruct> spawnLocations;

    // collection of all spawned vehicles
    List<AttackHeliBehavior> attackHelis;

    // collection mapping the vehicles to their location indexes for randomizing
    List<int> heliLocMap;

    public override void Pause()
    {
        foreach (AttackHeliBehavior heli in attackHelis)
        {
            heli.Pause();
        }
    }

    public override void Unpause()
    {
        foreach (AttackHeliBehavior heli in attackHelis)
        {
            heli.Unpause();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Get the locations
        int spawnCount = attackHeliSpawnCollection.childCount;
        // A destroyed heli takes a new point before it frees its old one, so one point stays free.
        if (runtimeVehicleCount > spawnCount - 1)
        {
            runtimeVehicleCount = spawnCount - 1;
        }

        spawnLocations = new List<TransformStruct>(spawnCount);
        foreach (Transform child in attackHeliSpawnCollection)
        {
            spawnLocations.Add(new TransformStruct(child));
        }

        // Spawn markers are only used for their poses and are removed once copied.
        Destroy(attackHeliSpawnCollection.gameObject);

        randomSpawner = new RandomSpawner(spawnCount);
        attackHelis = new List<AttackHeliBehavior>(runtimeVehicleCount);
        heliLocMap = new List<int>(runtimeVehicleCount);
        for (int i = 0; i < runtimeVehicleCount; i++)
        {
            newRandomHeli();
        }
    }

    /// <summary>
    /// Each heli gets a slot in attackHelis and heliLocMap at the same index; the -1 is overwritten
    /// at once by assignPosition.
    /// </summary>
    private void newRandomHeli()
    {
        // Create a vehicle
        AttackHeliBehavior heli = Instantiate(attackHeliPrefab, transform);

        // add it to the collection
        attackHelis.Add(heli);

        // add the location id to the right place
        heliLocMap.Add(-1);

        // declare the delegate
        heli.GetComponentInChildren<AttackHeliBehavior>().Destroyed += onHeliDestroyed;

        // choose the location to spawn from
        assignPosition(attackHelis.Count - 1);
    }

    // assign the heli the position in the index heliID
    private void assignPosition(int heliID)
    {
        // choose the location to spawn from
        int locID = randomSpawner.randomLocation();

        // place the new vehicle at that location
        AttackHeliBehavior heli = attackHelis[heliID];
        heli.transform.position = spawnLocations[locID].position;
        heli.transform.rotation = spawnLocations[locID].rotation;
        // Init runs after placement so the heli starts from its spawn pose chasing playerHeliRB.
        heli.Init(playerHeliRB);

        heliLocMap[heliID] = locID;
    }

    /// <summary>
    /// Picks the new spawn before freeing the old one, so a respawn never lands at the spot it just
    /// left.
    /// </summary>
    private void onHeliDestroyed(AttackHeliBehavior heli)
    {
        // get the index
        int heliID = attackHelis.IndexOf(heli);

        // get its location map
        int locID = heliLocMap[heliID];
        // replace the heli
        assignPosition(heliID);

        // remove it from the list of used locations
        randomSpawner.UsedLocations[locID] = false;
    }
}
