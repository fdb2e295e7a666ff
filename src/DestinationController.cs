/*
 * Creates one hidden destination marker per customer, stored at the same index as that customer in
 * the list given to Init. A picked trip color activates the matching marker. A
 * CustomerTripComplete event from TripManager closes the marker through its TripFailed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestinationController : MonoBehaviour
{
    [SerializeField]
    private ColorController colorController;
    [SerializeField]
    private DestinationBehavior destinationPrefab;
    [SerializeField]
    private GameObject player;
    
    private List<CustomerBehavior> customers;

    private List<DestinationBehavior> destinationObjs;
    public List<DestinationBehavior> DestinationObjs
    {
        get
        {
            return destinationObjs;
        }
    }

    public void Init(TripManager tripManager, List<CustomerBehavior> customers)
    {
        this.customers = customers;
        destinationObjs = new List<DestinationBehavior>(customers.Count);
        colorController.TripColorPicked += onPickedUp;
        tripManager.CustomerTripComplete += onCustomerServed;

        foreach (CustomerBehavior c in customers)
        {
            // Markers are instantiated without a parent, so they sit at the scene root.
            DestinationBehavior destination = Instantiate(destinationPrefab);
            destinationObjs.Add(destination);
            destination.Init(tripManager, player, c);
            destination.gameObject.SetActive(false);
        }
    }

    DestinationBehavior destinationObj(CustomerBehavior customer)
    {
        // Maps a customer to its marker by list position. A customer missing from the list gives
        // index -1, and the list indexer then throws.
        return destinationObjs[customers.IndexOf(customer)];
    }

    DestinationBehavior destinationObj(int customerId)
    {
        return destinationObjs[customerId];
    }

    void onPickedUp(TripManager.TripEventArgs args, Color color)
    {
        destinationObj(args.Customer).Init(color);
    }

    /// <summary>
    /// customerId is used directly as the marker index.
    /// </summary>
    void onCustomerServed(CustomerBehavior customer, int customerId)
    {
        destinationObj(customerId).TripFailed();
    }
}
