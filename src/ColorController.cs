using System.Collections.Generic;
using UnityEngine;

public class ColorController : MonoBehaviour
{
    // Eastern customers, new colors appear at trip start
    public delegate void TripColorPickedDel(TripManager.TripEventArgs args, Color color);
    public event TripColorPickedDel TripColorPicked;

    // Western customers, new colors appear at trip end
    public delegate void CustomerResetDel(CustomerBehavior customer, int customerID, Color color);
    public event CustomerResetDel CustomerReset;

    [SerializeField]
    private TripManager tripManager;

    [SerializeField]
    private List<Color> colors;

    private List<bool> colorUsed;

    private int nextColorID = 0;

    private List<int> colorIDs;

    public Color GetColor(int customerID)
    {
        return GetColorByColorID(colorIDs[customerID]);
    }

    public Color GetColorByColorID(int colorID)
    {
        // Modulo keeps the index in range for any non-negative id.
        return colors[colorID % colors.Count];
    }

    public Color AssignColor(int customerID)
    {
        return getOrGenColor(customerID);
    }

    private void Awake()
    {
        // colorIDs starts empty and grows on demand in getOrGenColor, so GetColor for an unseen
        // customer throws.
        colorUsed = new List<bool>(colors.Count);
        colorIDs = new List<int>(colors.Count);
        for (int i = 0; i < colors.Count; i++)
        {
            colorUsed.Add(false);
        }

        tripManager.TripStarted += onTripStart;
        tripManager.CustomerTripComplete += onTripComplete;
        tripManager.CustomerReset += onCustomerReset;
    }

    private void onTripStart(object tm, TripManager.TripEventArgs args)
    {
        Color color = GetColor(args.CustomerID);

        Debug.Log($"onTripStart {color} Customer {args.CustomerID} Color {colorIDs[args.CustomerID]}");
        // Invoked without a null check, so a TripColorPicked subscriber must exist before trips
        // start.
        TripColorPicked(args, color);
    }

    private void onTripComplete(CustomerBehavior customer, int customerID)
    {
        Color color = getOrGenColor(customerID);

        customer.Restart(color);

        Debug.Log($"onTripComplete {color} Customer {customerID} Color {colorIDs[customerID]}");

        if (CustomerReset != null)
        {
            CustomerReset(customer, customerID, color);
        }
    }

    private void onCustomerReset(CustomerBehavior customer, int customerID)
    {
        Color color = getOrGenColor(customerID);

        customer.Restart(color);

        Debug.Log($"onCustomerReset {color} Customer {customerID} Color {colorIDs[customerID]}");

        if (CustomerReset != null)
        {
            CustomerReset(customer, customerID, color);
        }
    }

    /// <summary>
    /// Frees the customer's previous colour, then gives it nextColorID; a colour can repeat only
    /// when every colour is in use.
    /// </summary>
    private Color getOrGenColor(int customerID)
    {
        // ensure list is long enough at that position
        while (colorIDs.Count <= customerID)
        {
            colorIDs.Add(-1);
        }

        int priorColorID = colorIDs[customerID];

        // clear last color, work on case where color assignments overlap
        // Not an issue with 7 customers and 8 colors unless someone gets >= 7 trips while another gets none
        // but want to account for the eventual situation to avoid future issues
        if(priorColorID != -1)
        {
            colorUsed[priorColorID] = false;
        }

        // nextColorID may already be in use by another customer when all colours are taken; it is
        // taken anyway.
        colorIDs[customerID] = nextColorID;
        colorUsed[nextColorID] = true;
        advanceNextColorID();

        return GetColor(customerID);
    }

    /// <summary>
    /// Searches forward from the current colour, then wraps to the start; if all are used it simply
    /// steps one ahead. With 8 colours and id 7, the first pass is empty and the second scans 0 to
    /// 6.
    /// </summary>
    private void advanceNextColorID()
    {
        int currentColorID = nextColorID;
        int size = colors.Count;

        // search ahead from the current ID until find an unused color
        for(int colorID = currentColorID + 1; colorID < size; ++colorID)
        {
            if (!colorUsed[colorID])
            {
                nextColorID = colorID;
                return;
            }
        }

        // search from the first color until find the next unused color
        for (int colorID = 0; colorID < currentColorID; ++colorID)
        {
            if (!colorUsed[colorID])
            {
                nextColorID = colorID;
                return;
            }
        }

        // iterate onto next color spot
        nextColorID = (nextColorID + 1) % size;
    }
}
