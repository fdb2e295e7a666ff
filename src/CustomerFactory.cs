/*
 * Spawns customers from a prefab as children of this object and gives each one the shared
 * CharacterFactory. It also moves a single skybeam marker between customers: a pickup places the
 * marker at that customer's Destination and shows it, and a served customer hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomerFactory : MonoBehaviour
{
    [SerializeField]
    private GameObject customerPrefab;
    [SerializeField]
    private Transform skybeam;
    [SerializeField]
    public GameObject target;

    [SerializeField]
    private CharacterFactory characterFactory;

    private List<CustomerBehavior> customers;
    public List<CustomerBehavior> Customers
    {
        get
        {
            return customers;
        }
    }

    public CustomerBehavior InstantiateCustomer()
    {
        GameObject customerObj = Instantiate(customerPrefab, transform);
        CustomerBehavior cb = customerObj.GetComponent<CustomerBehavior>();
        cb.Init(characterFactory);
        // Subscribing here means that every customer's pickup and service reach the one skybeam.
        cb.PickedUp += onPickedUp;
        cb.CustomerServed += onCustomerServed;
        return cb;
    }

    public List<CustomerBehavior> InstantiateCustomers(int count)
    {
        // Each call replaces the previous list rather than adding to it.
        customers = new List<CustomerBehavior>(count);
        for (int i = 0; i < count; i++)
        {
            customers.Add(InstantiateCustomer());
        }
        return customers;
    }

    void onPickedUp(CustomerBehavior customer)
    {
        skybeam.position = customer.Destination;
        skybeam.gameObject.SetActive(true);
        // Children are activated one by one as well, because activating the root does not turn on
        // children whose own active flag is off.
        for (int i = 0; i < skybeam.childCount; i++)
        {
            skybeam.GetChild(i).gameObject.SetActive(true);
            Debug.Log("child " + skybeam.GetChild(i).gameObject.name);
        }
        skybeam.GetComponent<DestinationBehavior>().customer = customer;
        Debug.Log("Skybeam " + skybeam.position);
    }

    void onCustomerServed(CustomerBehavior customer)
    {
        skybeam.gameObject.SetActive(false);
    }
}
