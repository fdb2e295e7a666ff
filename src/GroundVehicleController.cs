using System.Collections.Generic;
using UnityEngine;

public class GroundVehicleController : PausableBehavior
{
    [SerializeField]
    private Transform groundVehicleSpawnCollection;

    [SerializeField]
    private List<GroundVehicleBehavior> vehiclePrefabs;

    // Set how many vehicles there are on the fly
    [SerializeField]
    private int runtimeVehicleCount = 10;

    // struct containing the rotation and start and end position for spawning new vehicles
    private struct SpawnLine
    {
        public Quaternion Rotation;
        public Vector3 Start, End;

        public SpawnLine(Quaternion rotation, Vector3 start, Vector3 end)
        {
            Rotation = rotation;
            Start = start;
            End = end;
        }
    }

    // collection of all start and end lines we can spawn with
    List<SpawnLine> spawnLines;

    // collection of all spawned vehicles
    List<GroundVehicleBehavior> vehicles;

    // used for deciding which spawn line to use
    int currentLine = 0;

    public override void Pause()
    {
        foreach (GroundVehicleBehavior vehicle in vehicles)
        {
            vehicle.Pause();
        }
    }

    public override void Unpause()
    {
        foreach (GroundVehicleBehavior vehicle in vehicles)
        {
            vehicle.Unpause();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Spawn lines are used round-robin, so vehicles spread across all lines in order.
        currentLine = 0;

        // Instantiate all the spawners
        spawnLines = new List<SpawnLine>(groundVehicleSpawnCollection.childCount);
        foreach (Transform child in groundVehicleSpawnCollection)
        {
            GroundVehicleSpawnLineBehavior line = child.GetComponent<GroundVehicleSpawnLineBehavior>();
            spawnLines.Add(new SpawnLine(child.rotation, line.Start.position, line.End.position));
        }
        // Line markers are only needed for their poses and are removed once copied.
        Destroy(groundVehicleSpawnCollection.gameObject);

        // Create the vehicles
        vehicles = new List<GroundVehicleBehavior>(runtimeVehicleCount);
        for (int i = 0; i < runtimeVehicleCount; i++)
        {
            // Prefabs cycle, e.g. 10 vehicles over 3 prefabs give types 0,1,2,0,1,2 and so on.
            GroundVehicleBehavior vehicle = instantiateVehicle(vehiclePrefabs[i % vehiclePrefabs.Count]);
            vehicles.Add(vehicle);
            placeVehicle(vehicle);

            // Set the destroy action
            vehicle.Destroyed += onVehicleDestroyed;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Instantiates and sets up the ground vehicle
    private GroundVehicleBehavior instantiateVehicle(GroundVehicleBehavior prefab)
    {
        return Instantiate(prefab, transform);
    }

    // Updates the vehicle's information and position
    private void placeVehicle(GroundVehicleBehavior vehicle)
    {
        // Modulo lets currentLine keep growing while still picking a valid line.
        SpawnLine line = spawnLines[currentLine % spawnLines.Count];
        currentLine++;

        vehicle.transform.rotation = line.Rotation;
        vehicle.transform.position = line.Start;

        vehicle.Init(line.End);
    }
    
    /// <summary>
    /// Destroyed vehicles are recycled, not freed; velocity is cleared so leftover motion does not
    /// carry into the respawn.
    /// </summary>
    private void onVehicleDestroyed(GroundVehicleBehavior vehicle)
    {
        // clear out the velocity
        var rb = vehicle.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        placeVehicle(vehicle);
    }
}
