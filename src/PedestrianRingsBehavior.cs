/*
 * Bakes a walking graph from a hierarchy of intersections whose children are mapped nodes with
 * neighbor lists. Bake stores node positions, creates one child edge trigger per listed neighbor,
 * records each edge's end nodes, and packs every node's undirected neighbor set into a flat list
 * with offsets. At run time CalcActiveEdgeData polls the edge triggers and gathers the hit ones
 * with their lengths and touched nodes. The NextNode overloads pick a random neighbor, optionally
 * only among hit nodes. Edge i is child i of this transform and entry i of edgeIndiceList, so the
 * child order Bake creates must stay unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PedestrianRingsBehavior : MonoBehaviour
{
    [SerializeField]
    private PedestrianRingNodeBehavior ringNodePrefab;

    [SerializeField]
    private List<PedestrianRingNodeBehavior> nodes;

    [SerializeField]
    private List<Vector3> nodePositions;

    /// <summary>
    /// Neighbor indices of every node packed end to end; node n's neighbors sit in the range from
    /// nodeNeighborDivisor[n] up to, but not including, nodeNeighborDivisor[n + 1].
    /// </summary>
    [SerializeField]
    private List<short> nodeNeighborIndices;

    /// <summary>
    /// Offsets into nodeNeighborIndices, one per node plus a closing total. Example: neighbors {1,
    /// 2} for node 0 and {0} for node 1 give offsets [0, 2, 3] and indices 1, 2, 0, with order
    /// inside a set not fixed.
    /// </summary>
    [SerializeField]
    private List<short> nodeNeighborDivisor;

    /// <summary>
    /// Filled with each node's own ID, in bake order.
    /// </summary>
    [SerializeField]
    private List<short> nodeNeighborToNodeID;

    [System.Serializable]
    public struct EdgeIndices
    {
        [SerializeField]
        public short StartIndex;
        [SerializeField]
        public short EndIndex;

        public EdgeIndices(short startIndex, short endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }
    }

    /// <summary>
    /// Start and end node of each edge, in the same order as the edge children and the nodes list.
    /// </summary>
    [SerializeField]
    private List<EdgeIndices> edgeIndiceList;

    public struct EdgeData
    {
        public Vector2 StartPos;
        public Vector2 EndPos;
        public short StartIndex;
        public short EndIndex;

        public EdgeData(Vector2 startPos, Vector2 endPos, short startIndex, short endIndex)
        {
            StartPos = startPos;
            EndPos = endPos;
            StartIndex = startIndex;
            EndIndex = endIndex;
        }
    }

    
    /// <summary>
    /// StartDistances[k] is the summed length of the active edges before edge k. A distance in [0,
    /// TotalEdgeLength) therefore falls on the edge with the largest start distance not above it.
    /// </summary>
    public struct ActiveEdges
    {
        public List<EdgeData> Edges;
        public List<float> StartDistances;
        public float TotalEdgeLength;
        public BitArray EdgeHits;
        public BitArray NodeHits;

        public ActiveEdges(List<EdgeData> edges, List<float> startDistances, float totalEdgeLength, BitArray edgeHits, BitArray nodeHits)
        {
            Edges = edges;
            StartDistances = startDistances;
            TotalEdgeLength = totalEdgeLength;
            EdgeHits = edgeHits;
            NodeHits = nodeHits;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Bake(Transform pedestrianRings)
    {
        nodes = new List<PedestrianRingNodeBehavior>();
        nodePositions = new List<Vector3>();
        nodeNeighborToNodeID = new List<short>();
        edgeIndiceList = new List<EdgeIndices>();

        List<HashSet<short>> nodeNeighborIndicesTemp = new List<HashSet<short>>();
        Dictionary<PedestrianRingNodeMappingBehavior, short> nodeBehaviorToIndex = new Dictionary<PedestrianRingNodeMappingBehavior, short>();

        // Old edge children go first, so the new edges start again at child index 0 and line up
        // with edgeIndiceList.
        TransformExtensions.DestroyAllChildrenImmediate(transform);

        short currentNodeIndex = 0;
        short currentNodeID = 0;

        // Nodes are numbered across all intersections in hierarchy order. The first inner loop
        // registers this intersection's nodes, so neighbors inside it can be looked up before
        // their own turn.
        foreach (Transform intersection in pedestrianRings)
        {
            int nodeCount = intersection.childCount;

            for (short i = 0; i < nodeCount; i++)
            {
                PedestrianRingNodeMappingBehavior node = intersection.GetChild(i).GetComponent<PedestrianRingNodeMappingBehavior>();
                // Add throws if the same mapped node is reached twice.
                nodeBehaviorToIndex.Add(node, currentNodeIndex);
                nodeNeighborIndicesTemp.Add(new HashSet<short>());
                currentNodeIndex++;
            }

            for (short j = 0; j < nodeCount; j++)
            {
                Transform node = intersection.GetChild(j);
                PedestrianRingNodeMappingBehavior mappedNode = node.GetComponent<PedestrianRingNodeMappingBehavior>();

                Debug.Log(currentNodeID + " " + mappedNode.name + " " + node.position);

                List<PedestrianRingNodeMappingBehavior> neighbors = mappedNode.Neighbors;
                // currentNodeID counts up in step with currentNodeIndex, so this is the set
                // created for this node in the loop above.
                HashSet<short> curNeighborIndices = nodeNeighborIndicesTemp[currentNodeID];

                nodePositions.Add(node.position);
                nodeNeighborToNodeID.Add(currentNodeID);

                for (int k = 0; k < neighbors.Count; k++)
                {
                    PedestrianRingNodeMappingBehavior neighbor = neighbors[k];

                    Transform neighborNodeTransform = neighbor.transform;
                    // A neighbor must sit in this intersection or an earlier one; any other
                    // neighbor is not yet in the dictionary, and the lookup throws.
                    short neighborNodeIndex = nodeBehaviorToIndex[neighbor];
                    curNeighborIndices.Add(neighborNodeIndex);
                    // Adding both directions makes the neighbor sets undirected. The HashSet drops
                    // the duplicate when two nodes list each other.
                    nodeNeighborIndicesTemp[neighborNodeIndex].Add(currentNodeID);

                    // One edge object is made per listed neighbor, so two nodes that list each
                    // other get two edges over the same segment.
                    PedestrianRingNodeBehavior newEdge = GameObject.Instantiate(ringNodePrefab, Vector3.zero, Quaternion.identity, transform);
                    nodes.Add(newEdge);

                    edgeIndiceList.Add(new EdgeIndices(currentNodeID, neighborNodeIndex));

                    PedestrianRingNodeBehavior.Init(
                    newEdge.GetComponent<EdgeCollider2D>(),
                    node.position,
                    neighborNodeTransform.position);
                }
                currentNodeID++;
            }

            // This pass runs after every intersection over all nodes so far and replaces both
            // lists each time; after the last intersection they cover every node.
            nodeNeighborIndices = new List<short>(currentNodeID);
            nodeNeighborDivisor = new List<short>(nodeNeighborIndicesTemp.Count + 1);
            short currentNodeNeighborDivisor = 0;
            for (int i = 0; i < nodeNeighborIndicesTemp.Count; i++)
            {
                short[] currentNodeNeighbors = nodeNeighborIndicesTemp[i].ToArray();
                nodeNeighborDivisor.Add(currentNodeNeighborDivisor);
                currentNodeNeighborDivisor += (short)currentNodeNeighbors.Length;

                for (int j = 0; j < currentNodeNeighbors.Length; j++)
                {
                    nodeNeighborIndices.Add(currentNodeNeighbors[j]);
                }
            }
            // The closing offset equals the total neighbor count, so the last node's range has an
            // end.
            nodeNeighborDivisor.Add(currentNodeNeighborDivisor);
        }
    }

    public ActiveEdges CalcActiveEdgeData()
    {
        List<EdgeData> activeEdgeData = new List<EdgeData>();
        List<float> activeEdgeStartDistances = new List<float>();
        float totalActiveEdgeLength = 0.0f;
        BitArray edgeHits = new BitArray(edgeIndiceList.Count);
        // Sized from the offsets list, which holds one more entry than there are nodes.
        BitArray nodeHits = new BitArray(nodeNeighborDivisor.Count);

        for (short i = 0; i < edgeIndiceList.Count; i++)
        {
            EdgeIndices edgeIndices = edgeIndiceList[i];
            short startIndex = edgeIndices.StartIndex;
            short endIndex = edgeIndices.EndIndex;

            // Child i is edge i only because Bake instantiated the edges under this transform in
            // edgeIndiceList order.
            Transform edgeNodeTransform = transform.GetChild(i);
            PedestrianRingNodeBehavior edgeNodeBehavior = edgeNodeTransform.GetComponent<PedestrianRingNodeBehavior>();

            if (edgeNodeBehavior.Hit)
            {
                edgeHits[i] = true;
                nodeHits[startIndex] = true;
                nodeHits[endIndex] = true;

                Vector2[] points = edgeNodeTransform.GetComponent<EdgeCollider2D>().points;
                activeEdgeData.Add(new EdgeData(points[0], points[1], startIndex, endIndex));
                activeEdgeStartDistances.Add(totalActiveEdgeLength);
                // Example: active edges of length 3 and 4 get start distances 0 and 3 and a total
                // of 7.
                totalActiveEdgeLength += (points[1] - points[0]).magnitude;
            }
        }
        
        return new ActiveEdges(activeEdgeData, activeEdgeStartDistances, totalActiveEdgeLength, edgeHits, nodeHits);
    }

    /// <summary>
    /// Picks a neighbor of endNode, other than startNode, that touches a currently hit edge. The
    /// scan starts at a random slot, runs to the end of endNode's range, then wraps to its start.
    /// If none qualifies, it returns startNode.
    /// </summary>
    public short NextNode(ActiveEdges activeEdges, short startNode, short endNode)
    {
        //Check nodes in random order first
        int low = nodeNeighborDivisor[endNode];
        int high = nodeNeighborDivisor[endNode + 1];

        // The int form of Random.Range excludes high; with no neighbors it returns low, and both
        // loops are skipped.
        int mid = Random.Range(low, high);

        for (int i = mid; i < high; i++)
        {
            short index = nodeNeighborIndices[i];
            if (index != startNode)
            {
                if (activeEdges.NodeHits[index])
                {
                    return index;
                }
            }
        }

        for (int i = low; i < mid; i++)
        {
            short index = nodeNeighborIndices[i];
            if (index != startNode)
            {
                if (activeEdges.NodeHits[index])
                {
                    return index;
                }
            }
        }

        return startNode;
    }

    private int currentRetNodeValue;
    /// <summary>
    /// Loops until a neighbor other than startNode comes up. If endNode's only neighbor is
    /// startNode, it returns startNode, which turns the walker back.
    /// </summary>
    public short NextNode(short startNode, short endNode)
    {
        short nextNode;
        do
        {
            nextNode = NextNode(endNode);
        } while (nextNode == startNode && nodeNeighborDivisor[endNode + 1] - nodeNeighborDivisor[endNode] > 1);
        return nextNode;
    }

    /// <summary>
    /// Returns a random neighbor of fromNode from its slice of the packed list. Example: offsets
    /// [0, 2, 3] and fromNode 0 give a count of 2, so offset 0 or 1 picks nodeNeighborIndices[0] or
    /// [1].
    /// </summary>
    public short NextNode(short fromNode)
    {
        int neighborCount = nodeNeighborDivisor[fromNode + 1] - nodeNeighborDivisor[fromNode];

        int offset = Random.Range(0, neighborCount);

        if (neighborCount <= 1)
        {
            Debug.Log("Max " + neighborCount + " fromNode " + fromNode);
        }

        short ret = nodeNeighborIndices[nodeNeighborDivisor[fromNode] + offset];

        currentRetNodeValue++;

        return ret;
    }

    /// <summary>
    /// nodeID is a bake-order node number, the same numbering the edge and neighbor lists use.
    /// </summary>
    public Vector3 NodePos(short nodeID)
    {
        return nodePositions[nodeID];
    }
}
