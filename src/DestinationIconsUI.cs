/*
 * Draws a location icon and an edge arrow for each destination object, handing pooling and
 * placement to a GenericIconController every frame. Its callback colors the location icon and the
 * arrow's sprite with the color keyed by the destination's list index.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestinationIconsUI : MonoBehaviour
{
    [SerializeField]
    private Camera mapCamera;
    [SerializeField]
    private DestinationController destinations;
    [SerializeField]
    private ColorController colorController;
    [SerializeField]
    private GameObject locationIconPrefab;
    [SerializeField]
    private GameObject arrowIconPrefab;
    [SerializeField]
    private float arrowOrbitRadiusFactor;

    private GenericIconController iconController;

    private void Start()
    {
        iconController = new GenericIconController();
    }

    private void Update()
    {
        iconController.Update(destinations.DestinationObjs, updateMB, this.transform, locationIconPrefab, arrowIconPrefab, mapCamera, arrowOrbitRadiusFactor);
    }

    private void updateMB(int ID, Transform locationIcon, Transform arrowIcon)
    {
        locationIcon.GetComponent<SpriteRenderer>().color = colorController.GetColor(ID);
        // The arrow prefab must have its colored sprite as child 0.
        arrowIcon.GetChild(0).GetComponent<SpriteRenderer>().color = colorController.GetColor(ID);
    }
}
