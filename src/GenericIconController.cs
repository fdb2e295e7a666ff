/*
 * Keeps two pools of icon transforms, a location marker and a direction arrow for each tracked
 * object, matched to objects by list index. Each Update first grows the pools to the object count.
 * For each active object it then calls the caller's hook, puts the location icon over the object,
 * and places the arrow on a ring around the camera pointing toward the object. Inactive objects
 * have both icons hidden. Icons keep their own Y, so their height stays as set in the prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericIconController
{
    public delegate void PreUpdateItemDel(int ID, Transform locationIcon, Transform arrowIcon);

    private List<Transform> locationIcons;
    private List<Transform> arrowIcons;
    public GenericIconController()
    {
        this.locationIcons = new List<Transform>();
        this.arrowIcons = new List<Transform>();
    }

    /// <summary>
    /// Icons are only ever added, never destroyed, so the pools stay as large as the biggest list
    /// seen.
    /// </summary>
    public void Update<T>(List<T> objs, PreUpdateItemDel preUpdateFunc, Transform parent, GameObject locationIconPrefab, GameObject arrowIconPrefab, Camera mapCamera, float arrowOrbitRadiusFactor) where T : MonoBehaviour
    {
        // Icons are added in pairs, so both lists stay the same length and index i in each belongs
        // to objs[i].
        while (locationIcons.Count < objs.Count)
        {
            locationIcons.Add(UnityEngine.Object.Instantiate(locationIconPrefab, parent).transform);
            arrowIcons.Add(UnityEngine.Object.Instantiate(arrowIconPrefab, parent).transform);
        }
        Vector3 cameraPos = mapCamera.transform.position;
        for (int i = 0; i < objs.Count; i++)
        {
            var obj = objs[i];
            Vector3 location = obj.transform.position;
            Transform locationIcon = locationIcons[i];
            Transform arrowIcon = arrowIcons[i];

            if (obj.gameObject.activeSelf)
            {
                // The hook runs before placement so it can set colors for this frame. The ID it
                // gets is the list index.
                preUpdateFunc(i, locationIcon, arrowIcon);
                updateLocationIcon(locationIcon, location);
                updateArrowIcon(arrowIcon, location, cameraPos, mapCamera.Bounds(), arrowOrbitRadiusFactor);
            }
            else
            {
                deactivate(locationIcon, arrowIcon);
            }
        }
    }

    private void updateLocationIcon(Transform locationIcon, Vector3 customerPos)
    {
        locationIcon.gameObject.SetActive(true);
        locationIcon.position = new Vector3(customerPos.x, locationIcon.position.y, customerPos.z);
    }

    private void updateArrowIcon(Transform arrowIcon, Vector3 customerPos, Vector3 cameraPos, Bounds cameraBounds, float arrowOrbitRadiusFactor)
    {
        Vector3 customerDirection = customerPos - cameraPos;
        // Flattened to the XZ plane so height differences don't affect the direction or the
        // distance.
        customerDirection.y = 0;
        // The ring radius scales with the camera bounds' half-width: factor 0.8 with extents.x 50
        // gives 40.
        float arrowOrbitRadius = arrowOrbitRadiusFactor * cameraBounds.extents.x;
        // Arrows show only for objects outside the ring; nearer objects rely on their location
        // icon. The arrow is still positioned below even when hidden.
        if (customerDirection.magnitude <= arrowOrbitRadius)
        {
            arrowIcon.gameObject.SetActive(false);
        }
        else
        {
            arrowIcon.gameObject.SetActive(true);
        }
        Vector3 arrowDirection = customerDirection.normalized;
        Vector3 arrowOffset = arrowDirection * arrowOrbitRadius;
        Vector3 arrowPos = cameraPos + arrowOffset;
        // An object 100 units east of the camera with radius 40 puts the arrow 40 units east of
        // the camera, at the arrow's own Y.
        arrowIcon.position = new Vector3(arrowPos.x, arrowIcon.position.y, arrowPos.z);
        // LookRotation turns the arrow's forward axis toward the object.
        arrowIcon.rotation = Quaternion.LookRotation(arrowDirection);
    }

    private void deactivate(Transform locationIcon, Transform arrowIcon)
    {
        locationIcon.gameObject.SetActive(false);
        arrowIcon.gameObject.SetActive(false);
    }
}
