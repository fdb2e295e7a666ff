/*
 * Holds a public link from a debug sphere back to the pedestrian it marks.
 */
using UnityEngine;

public class PedestrianDebugSphereBehavior : MonoBehaviour
{
    public PedestrianBehavior PedestrianParent;
}
