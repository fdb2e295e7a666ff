/*
 * Holds riding customers in a fixed number of slots, where null marks a free one, and frees a
 * customer's slot when the trip manager reports that trip complete.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCargo : MonoBehaviour
{
    [SerializeField]
    private TripManager tripManager;

    [SerializeField]
    private int capacity;

    private List<CustomerBehavior> customers;

    public int Capacity { get => capacity; }

    public bool AttemptBoarding(CustomerBehavior customer)
    {
        int empty = customers.IndexOf(null);
        if (empty != -1)
        {
            customers[empty] = customer;
            return true;
        }
        return false;
    }

    public bool HasSpace()
    {
        int empty = customers.IndexOf(null);
        return empty != -1;
    }

    void Start()
    {
        tripManager.CustomerTripComplete += onTripComplete;

        // Slots exist only after Start, so boarding and space checks need Start to have run.
        customers = new List<CustomerBehavior>(capacity);
        for(int i = 0; i < capacity; i++)
        {
            customers.Add(null);
        }
    }

    private void onTripComplete(CustomerBehavior customer, int customerId)
    {
        // The customer must hold a slot; otherwise IndexOf gives -1 and the indexer throws.
        customers[customers.IndexOf(customer)] = null;
    }
}
