/*
 * Stores a trip's start and end world locations and the time it began.
 */
using UnityEngine;

public class Trip
{
    public Vector3 FromLoc;
    public Vector3 ToLoc;
    public float TimeStarted;

    public Trip(Vector3 fromLoc, Vector3 toLoc, float timeStarted)
    {
        this.FromLoc = fromLoc;
        this.ToLoc = toLoc;
        this.TimeStarted = timeStarted;
    }
}
