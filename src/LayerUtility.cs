/*
 * Sets a GameObject's layer and, by recursion, the layer of every descendant.
 */
using UnityEngine;

public class LayerUtility {
    public static void SetLayerRecursively(GameObject obj, int layer) {
        obj.layer = layer;

        foreach(Transform child in obj.transform) {
            SetLayerRecursively(child.gameObject, layer);
        }
    }
}
