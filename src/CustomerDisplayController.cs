/*
 * Keeps one display per customer, indexed by customer id and laid out along the local x axis at id
 * times displaySpacing. Displays are created on demand when a trip starts and are hidden, not
 * removed, when it completes. The list may hold null gaps for ids not yet seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomerDisplayController : PausableBehavior
{
    [SerializeField]
    private TripManager tripManager;

    [SerializeField]
    private CustomerDisplayBehavior customerDisplayPrefab;

    [SerializeField]
    private float displaySpacing = 25f;

    private List<CustomerDisplayBehavior> customerDisplays = new List<CustomerDisplayBehavior>();

    /// <summary>
    /// Skips the null slots that newDisplay leaves as padding.
    /// </summary>
    public override void Pause()
    {
        foreach (var behavior in customerDisplays)
        {
            if (behavior != null)
            {
                behavior.Pause();
            }
        }
    }

    public override void Unpause()
    {
        foreach (var behavior in customerDisplays)
        {
            if (behavior != null)
            {
                behavior.Unpause();
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    
    /// <summary>
    /// Throws if customerID has no slot yet, and returns null for a padded slot.
    /// </summary>
    public CustomerDisplayBehavior GetDisplay(int customerID)
    {
        return customerDisplays[customerID];
    }

    public CustomerDisplayBehavior TripStart(CustomerBehavior customer, int customerId)
    {
        // instantiate a display
        // since location indexed off of customerId, shouldn't need to sort the list
        CustomerDisplayBehavior display = newDisplay(customerId);
        display.TripStart(customer);
        return display;
    }

    /// <summary>
    /// Expects a display for customerId to exist already; it is deactivated but kept in the list.
    /// </summary>
    public void TripComplete(CustomerBehavior customer, int customerId)
    {
        customerDisplays[customerId].TripComplete(customer);
        customerDisplays[customerId].gameObject.SetActive(false);
    }

    private void onTripStart(CustomerBehavior customer, int customerId)
    {
        // instantiate a display
        // since location indexed off of customerId, shouldn't need to sort the list
        newDisplay(customerId).TripStart(customer);
    }

    private void onTripComplete(CustomerBehavior customer, int customerId)
    {
        customerDisplays[customerId].TripComplete(customer);
        customerDisplays[customerId].gameObject.SetActive(false);
    }

    private CustomerDisplayBehavior newDisplay(int id)
    {
        // An existing slot is reused, and filled first if it is still a null pad.
        if(id < customerDisplays.Count)
        {
            if(customerDisplays[id] == null)
            {
                customerDisplays[id] = instantiateDisplay(id);
            }
            return customerDisplays[id];
        }

        // Add more nulls until id exists in the list
        while (customerDisplays.Count < id)
        {
            customerDisplays.Add(null);
        }

        customerDisplays.Add(instantiateDisplay(id));

        return customerDisplays[id];
    }

    private CustomerDisplayBehavior instantiateDisplay(int id)
    {
        CustomerDisplayBehavior display = Instantiate(customerDisplayPrefab, transform);
        // With a spacing of 25, id 3 sits at local x 75.
        display.transform.localPosition = id * displaySpacing * Vector3.right;
        return display;
    }
}
