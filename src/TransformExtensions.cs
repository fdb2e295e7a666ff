/*
 * Extension that immediately destroys every child of a transform, detaching each one first.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions {
    public static void DestroyAllChildrenImmediate(this Transform transform) {
        // Snapshots the children first, since destroying them while enumerating the transform
        // would change what is being enumerated.
        List<Transform> children = new List<Transform>(transform.childCount);
        foreach (Transform child in transform) {
            children.Add(child);
        }

        foreach (Transform child in children) {
            child.parent = null;
            GameObject.DestroyImmediate(child.gameObject);
        }
    }
}
