using System.Collections.Generic;
using UnityEngine;

public class BoostCollectableController : PausableBehavior
{
    [SerializeField]
    private Transform boostCollectableSpawnCollection;

    [SerializeField]
    private BoostCollectableBehavior boostCollectablePrefab;

    [SerializeField]
    private int runtimeCount = 10;

    RandomSpawner randomSpawner;

    // collection of all locations we can spawn at
    List<Vector3> spawnLocations;

    // collection of all spawned collectables
    List<BoostCollectableBehavior> boostCollectables;

    // collection mapping the collectables to their location indexes for randomizing
    List<int> locMap;

    public override void Pause()
    {
    }

    public override void Unpause()
    {
    }

    private void Start()
    {
        // Get the locations
        int spawnCount = boostCollectableSpawnCollection.childCount;
        // Keeps at least one spawn location free so a destroyed collectable can always move to a
        // different spot; for example 12 children allow at most 11 collectables.
        if (runtimeCount > spawnCount - 1)
        {
            runtimeCount = spawnCount - 1;
        }

        spawnLocations = new List<Vector3>(spawnCount);
        foreach (Transform child in boostCollectableSpawnCollection)
        {
            spawnLocations.Add(child.position);
        }

        // Spawn markers are only used for their positions and are removed once copied.
        Destroy(boostCollectableSpawnCollection.gameObject);

        randomSpawner = new RandomSpawner(spawnCount);
        // Create the collectables
        boostCollectables = new List<BoostCollectableBehavior>(spawnCount);

        // Create the location map
        locMap = new List<int>(runtimeCount);
        for (int i = 0; i < runtimeCount; i++)
        {
            newRandomBoostCollectable();
        }
    }

    private void newRandomBoostCollectable()
    {
        // Create a collectable
        BoostCollectableBehavior boost = Instantiate(boostCollectablePrefab, transform);

        // add it to the collection
        boostCollectables.Add(boost);

        // add the location id to the right place
        locMap.Add(-1);

        // declare the delegate
        boost.Destroyed += onBoostDestroyed;

        // choose the location to spawn from
        assignPosition(boostCollectables.Count - 1);
    }

    // assign the collectable the position in the index boostID
    private void assignPosition(int boostID)
    {
        // choose the location to spawn from
        int locID = randomSpawner.randomLocation();

        // place the collectable at that location
        BoostCollectableBehavior boost = boostCollectables[boostID];
        boost.transform.position = spawnLocations[locID];

        locMap[boostID] = locID;
    }

    /// <summary>
    /// The new location is taken before the old one is released, so the collectable always moves to
    /// another point.
    /// </summary>
    private void onBoostDestroyed(BoostCollectableBehavior boost)
    {
        // get the index
        int boostID = boostCollectables.IndexOf(boost);

        // get its location map
        int locID = locMap[boostID];
        // replace the collectable
        assignPosition(boostID);

        // remove it from the list of used locations
        randomSpawner.UsedLocations[locID] = false;
    }
}
