/*
 * Builds a stacked model by replacing this object's children with layers from each prefab entry in
 * list order. It then fits the BoxCollider's height and center to the stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class ModelStackBehavior : MonoBehaviour
{
    [Serializable]
    public struct PrefabData
    {
        public GameObject Prefab;
        public int LayerCount;
        public float OffsetY;
    }

    [SerializeField]
    private List<PrefabData> dataList;

    public void Generate()
    {
        Debug.Log("Generated building");
        // Clearing first makes repeated Generate calls rebuild the stack instead of adding to it.
        this.transform.DestroyAllChildrenImmediate();
        Vector3 curPos = this.transform.position;
        float totalOffsetY = 0.0f;
        foreach (PrefabData data in dataList)
        {
            for (int i = 0; i < data.LayerCount; i++)
            {
                GameObject layerObject = GameObject.Instantiate(data.Prefab, this.transform);
                // Two layers with offset 3, then one with offset 4, sit at heights 0, 3 and 6 and
                // give a total of 10.
                layerObject.transform.position = curPos;
                curPos += new Vector3(0.0f, data.OffsetY, 0.0f);
                totalOffsetY += data.OffsetY;
            }
        }

        BoxCollider collider = GetComponent<BoxCollider>();
        Vector3 newSize = collider.size;
        // The box height equals the total offset and its center is at half of it, so the box spans
        // from 0 to the total above its origin.
        newSize.y = totalOffsetY;
        collider.size = newSize;
        Vector3 newCenter = collider.center;
        newCenter.y = totalOffsetY / 2.0f;
        collider.center = newCenter;
    }
}
