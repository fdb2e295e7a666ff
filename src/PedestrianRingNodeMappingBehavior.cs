/*
 * Holds a list of neighboring ring nodes and, in edit mode as well as play mode, draws a magenta
 * debug line to each one every frame.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class PedestrianRingNodeMappingBehavior : MonoBehaviour
{
    public List<PedestrianRingNodeMappingBehavior> Neighbors;

    // Visualize connections between neighbors.
    void Update()
    {
        foreach (var neighbor in Neighbors)
        {
            // Lines are raised one unit above both node positions.
            Vector3 up = new Vector3(0f, 1f, 0f);
            Debug.DrawLine(this.transform.position + up, neighbor.transform.position + up, Color.magenta);
        }
    }
}
