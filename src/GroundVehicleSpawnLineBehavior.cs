/*
 * Holds the two transforms that mark where the line starts and ends.
 */
using UnityEngine;

public class GroundVehicleSpawnLineBehavior : MonoBehaviour
{
    public Transform Start;
    public Transform End;
}
