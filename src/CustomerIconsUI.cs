/*
 * Draws a map location icon and an edge arrow for each customer from the customer factory. Pooling
 * and placement are handed to a GenericIconController every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomerIconsUI : MonoBehaviour
{
    [SerializeField]
    private Camera mapCamera;
    [SerializeField]
    private CustomerFactory customerFactory;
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
        iconController.Update(customerFactory.Customers, updateMB, this.transform, locationIconPrefab, arrowIconPrefab, mapCamera, arrowOrbitRadiusFactor);
    }

    private void updateMB(int ID, Transform locationIcon, Transform arrowIcon)
    {
        // ID is the customer's index in the factory's Customers list and serves as the color key.
        // Only the location icon is tinted; the arrow keeps its prefab color.
        locationIcon.GetComponent<SpriteRenderer>().color = colorController.GetColor(ID);
    }
}
