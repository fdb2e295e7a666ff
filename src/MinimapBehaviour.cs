/*
 * Holds a minimap's map camera, the player transform and two rectangles that mark camera areas.
 * updateBounds maps a world bounds onto this object's rect: it divides by the map's world size to
 * get fractions, then scales them by the rect's size.
 */
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MinimapBehaviour : MonoBehaviour
{
    [SerializeField]
    private Camera mapCamera;
    [SerializeField]
    private Transform playerTransform;
    [SerializeField]
    private RectTransform primaryCameraBounds;
    [SerializeField]
    private RectTransform secondaryCameraBounds;

    private void OnGUI()
    {
    }

    private void updateBounds(Bounds cameraBounds, RectTransform bounds, Vector2 mapSize)
    {
        Vector3 boundsMin = cameraBounds.min;
        Vector3 boundsMax = cameraBounds.max;
        float fullWidth = boundsMax.x - boundsMin.x;
        float fullHeight = boundsMax.y - boundsMin.y;
        // Min x 25 on a 100-wide map with a 400-wide rect gives a local x of 100; width is scaled
        // the same way.
        float xPosNormalized = boundsMin.x / mapSize.x;
        float yPosNormalized = boundsMin.y / mapSize.y;
        float widthNormalized = fullWidth / mapSize.x;
        float heightNormalized = fullHeight / mapSize.y;
        RectTransform rt = GetComponent<RectTransform>();
        float rtWidth = rt.sizeDelta.x;
        float rtHeight = rt.sizeDelta.y;
        // Only the x and y of the bounds are used, so the bounds are read as lying in the XY
        // plane.
        bounds.localPosition = new Vector3(xPosNormalized * rtWidth, yPosNormalized * rtHeight, bounds.position.z);
        bounds.sizeDelta = new Vector2(widthNormalized * rtWidth, heightNormalized * rtHeight);
    }
}
