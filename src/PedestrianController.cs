/*
 * Recycles a fixed pool of pedestrians along the active edges of the node graph from
 * PedestrianRingsBehavior. Start creates maxPedestrianCount inactive copies. Each Update gets the
 * current edges and spawns enough pooled pedestrians to reach peoplePerMeter times their total
 * length. It then walks each active pedestrian from node to node, returning it to the pool at a
 * dead end or after despawnInterval outside the spawn circle. Timing uses TimeController.Time,
 * which does not advance while paused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PedestrianController : PausableBehavior
{
    [SerializeField]
    private CharacterFactory characterFactory;
    [SerializeField]
    private float peoplePerMeter = 1f;
    [SerializeField]
    private int maxPedestrianCount = 30;
    [SerializeField]
    private float despawnInterval = 1f;
    [SerializeField]
    private SpawnRadiusController spawnRadiusController;
    [SerializeField]
    private PedestrianRingsBehavior rings;
    [SerializeField]
    private PedestrianBehavior strippedPedestrian;

    /// <summary>
    /// pedestrians, pedestrianEdges and despawnTimes are parallel lists indexed by pool slot;
    /// inactivePedestrians and inactiveIndices form a parallel stack of free pedestrians and their
    /// slots.
    /// </summary>
    List<PedestrianBehavior> pedestrians;
    List<PedestrianBehavior> inactivePedestrians;
    List<int> inactiveIndices;
    List<PedestrianRingsBehavior.EdgeIndices> pedestrianEdges;
    List<float> despawnTimes;

    /// <summary>
    /// Only active pedestrians are paused, and disabling this component stops Update from spawning
    /// or moving them.
    /// </summary>
    public override void Pause()
    {
        foreach (PedestrianBehavior p in pedestrians)
        {
            if (p.gameObject.activeSelf)
            {
                p.Pause();
            }
        }
        enabled = false;
    }
    public override void Unpause()
    {
        foreach (PedestrianBehavior p in pedestrians)
        {
            if (p.gameObject.activeSelf)
            {
                p.Unpause();
            }
        }
        enabled = true;
    }

    void Start()
    {
        pedestrians = new List<PedestrianBehavior>(maxPedestrianCount);
        inactivePedestrians = new List<PedestrianBehavior>(maxPedestrianCount);
        inactiveIndices = new List<int>(maxPedestrianCount);
        pedestrianEdges = new List<PedestrianRingsBehavior.EdgeIndices>(maxPedestrianCount);
        despawnTimes = new List<float>(maxPedestrianCount);
        for (int i = 0; i < maxPedestrianCount; i++)
        {
            PedestrianBehavior p = Instantiate(strippedPedestrian, transform);
            pedestrians.Add(p);
            inactiveIndices.Add(i);
            inactivePedestrians.Add(p);
            pedestrianEdges.Add(new PedestrianRingsBehavior.EdgeIndices(0, 0));
            // Every slot starts free; its edge and despawn time are filled in when it is spawned.
            despawnTimes.Add(TimeController.Time);
        }
    }

    void Update()
    {
        PedestrianRingsBehavior.ActiveEdges ae = rings.CalcActiveEdgeData();
        
        for (int i = 0; i < ae.NodeHits.Length; i++)
        {
            if (ae.NodeHits[i])
            {
                Vector3 nodePos = rings.NodePos((short)i);
                Debug.DrawLine(nodePos + new Vector3(0, 3.5f), nodePos + new Vector3(0, 4.5f), Color.cyan);
            }
        }

        if (inactivePedestrians.Count > 0 && ae.Edges.Count > 0)
        {
            // The active count is maxPedestrianCount minus the free count. With 30 slots, 20 free,
            // 1 person per meter and 25 m of edges, the wish is 25 and 10 are already out, so 15
            // spawn. A wish at or below the active count spawns nothing.
            int wishPedCount = Mathf.Min(maxPedestrianCount, Mathf.RoundToInt(peoplePerMeter * ae.TotalEdgeLength));
            int spawnCount = Mathf.Min(inactivePedestrians.Count, wishPedCount - (maxPedestrianCount - inactivePedestrians.Count));
            for (int i = 0; i < spawnCount; i++)
            {
                // Pedestrians are taken from the end of the free stack, so the block taken can be
                // removed with one RemoveRange below.
                int invIndex = inactivePedestrians.Count - i - 1;
                PedestrianBehavior ped = inactivePedestrians[invIndex];
                int pedIndex = inactiveIndices[invIndex];
                pedestrianEdges[pedIndex] = SpawnPedestrian(ae, ped, i, inactivePedestrians.Count);
                despawnTimes[pedIndex] = TimeController.Time;
            }
            if (spawnCount > 0)
            {
                int pedCount = inactivePedestrians.Count - spawnCount;
                inactivePedestrians.RemoveRange(pedCount, spawnCount);
                inactiveIndices.RemoveRange(pedCount, spawnCount);
            }
        }

        float sqrSpawnRadius = Mathf.Pow(spawnRadiusController.SpawnRadius, 2);
        for (int i = 0; i < pedestrians.Count; i++)
        {
            PedestrianBehavior p = pedestrians[i];
            if (p.gameObject.activeSelf)
            {
                Vector3 pos = p.transform.position;
                Vector2 spawnPos = spawnRadiusController.SpawnRadiusPosition;
                Vector2 playerDifference = new Vector2(pos.x, pos.z) - spawnPos;
                float distance = playerDifference.sqrMagnitude;

                bool pedestrianInactive = false;
                // Being inside the circle keeps refreshing the timestamp, so despawnInterval
                // counts only continuous time spent outside it.
                if (distance < sqrSpawnRadius)
                {
                    despawnTimes[i] = TimeController.Time;
                }
                else
                {
                    if (TimeController.Time - despawnTimes[i] >= despawnInterval)
                    {
                        pedestrianInactive = true;
                        p.gameObject.SetActive(false);
                        inactivePedestrians.Add(p);
                        inactiveIndices.Add(i);
                    }
                }

                if (!pedestrianInactive)
                {
                    PedestrianRingsBehavior.EdgeIndices pe = pedestrianEdges[i];
                    // 16 is 4 squared: within 4 m of the edge's end node, the pedestrian is sent
                    // on along the next edge.
                    if ((p.transform.position - rings.NodePos(pe.EndIndex)).sqrMagnitude < 16)
                    {
                        short next = rings.NextNode(ae, pe.StartIndex, pe.EndIndex);
                        // -1 means the rings offer no next node, so the pedestrian goes back onto
                        // the free stack.
                        if (next != -1)
                        {
                            p.SetDestination(rings.NodePos(next));
                            pedestrianEdges[i] = new PedestrianRingsBehavior.EdgeIndices(pe.EndIndex, next);
                        }
                        else
                        {
                            p.gameObject.SetActive(false);
                            inactivePedestrians.Add(p);
                            inactiveIndices.Add(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a pedestrian at a random point on the active edges, weighted by length. It returns
    /// the edge the pedestrian starts walking, which runs from the nearer end node of its edge to
    /// that node's next node.
    /// </summary>
    PedestrianRingsBehavior.EdgeIndices SpawnPedestrian(PedestrianRingsBehavior.ActiveEdges edgeData, PedestrianBehavior pedestrian, int id, int count)
    {
        float randDistance = Random.Range(0f, edgeData.TotalEdgeLength);
        short edgeIndex = 0;
        bool edgeFound = false;
        // StartDistances holds each edge's cumulative start. With starts 0, 10 and 25 and a total
        // of 40, a draw of 12 stops at index 2 and picks edge 1 with offset 2. A draw of 30 finds
        // no larger start and falls to the last edge.
        for (short i = 1; i < edgeData.StartDistances.Count; i++)
        {
            if (randDistance < edgeData.StartDistances[i])
            {
                edgeFound = true;
                edgeIndex = (short)(i - 1);
                break;
            }
        }
        if (!edgeFound)
        {
            edgeIndex = (short)(edgeData.StartDistances.Count - 1);
        }
        PedestrianRingsBehavior.EdgeData chosenEdge = edgeData.Edges[edgeIndex];
        Vector2 chosenStartPos = chosenEdge.StartPos;
        Vector2 fullVec = chosenEdge.EndPos - chosenStartPos;
        // The offset along the chosen edge, as a vector measured from its start.
        Vector2 direction = (randDistance - edgeData.StartDistances[edgeIndex]) * fullVec.normalized;
        Vector2 pos = chosenStartPos + direction;
        Vector3 pos3 = new Vector3(pos.x, 0, pos.y);

        NavMeshHit nmHit;
        float maxNavMeshDistance = 4f;
        int areaMask = 1;
        // Snaps to the closest NavMesh point within 4 m in area mask 1; when none is found, the
        // unsnapped point is kept and an error is logged.
        if (NavMesh.SamplePosition(pos3, out nmHit, maxNavMeshDistance, areaMask))
        {
            pos3 = nmHit.position;
        }
        else
        {
            Debug.LogError("No NavMesh position found for point " + pos3 + "(child " + pedestrian.transform.GetSiblingIndex() + ")");
        }

        short firstEdgeEndEdge;
        // Picks the nearer end of the edge: an offset under half the edge length chooses the start
        // node, otherwise the end node.
        if (direction.magnitude < fullVec.magnitude / 2)
        {
            firstEdgeEndEdge = chosenEdge.StartIndex;
        }
        else
        {
            firstEdgeEndEdge = chosenEdge.EndIndex;
        }

        short nextNodeIndex = rings.NextNode(firstEdgeEndEdge);

        // The object is activated before its mesh is set and before Init and Warp, so the model
        // is found and the agent is active when it is positioned.
        pedestrian.gameObject.SetActive(true);
        characterFactory.SetNextMesh(pedestrian.gameObject);
        pedestrian.Init();
        pedestrian.Warp(pos3);
        pedestrian.SetDestination(rings.NodePos(nextNodeIndex));

        return new PedestrianRingsBehavior.EdgeIndices(firstEdgeEndEdge, nextNodeIndex);
    }
}
