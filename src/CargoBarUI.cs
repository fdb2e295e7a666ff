/*
 * Keeps a row of cargo slot widgets in step with the trips in progress. Start creates one slot per
 * unit of cargo capacity. It also subscribes to the color controller's trip-color event and the
 * trip manager's trip-complete event. Both handlers pass the customer on to the customer display
 * controller and then rebuild the row. A rebuild clears every slot, then refills the first ones
 * with the current customers in order of their trip timers' remaining time, so the most urgent
 * trip takes the first slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CargoBarUI : MonoBehaviour
{
    [SerializeField]
    private PlayerCargo playerCargo;
    [SerializeField]
    private TripManager tripManager;
    [SerializeField]
    private TripTimerBehavior tripTimer;
    [SerializeField]
    private CustomerDisplayController customerDisplayController;
    [SerializeField]
    private ColorController colorController;
    [SerializeField]
    private CargoSlotUI cargoSlotPrefab;

    private List<CustomerBehavior> customers;
    private List<CargoSlotUI> cargoSlots;
    private List<int> cargoColorIds;
    private List<int> tripIds;
    private int[] idToCargoIndex;
    private int currentTripId;

    private void Start()
    {
        int capacity = playerCargo.Capacity;
        customers = new List<CustomerBehavior>(capacity);
        cargoSlots = new List<CargoSlotUI>(capacity);
        cargoColorIds = new List<int>(capacity);
        for (int i = 0; i < capacity; i++)
        {
            customers.Add(null);
            // Slots are parented to this object, and their order in this list is the order update
            // fills them in.
            cargoSlots.Add(GameObject.Instantiate(cargoSlotPrefab, this.transform));
            cargoColorIds.Add(i);
        }

        idToCargoIndex = new int[tripManager.CustomerCount];

        // A trip start is handled when the color controller reports a picked color, not on a
        // trip-start event from the trip manager.
        colorController.TripColorPicked += onTripStart;
        tripManager.CustomerTripComplete += onTripComplete;
    }

    private void onTripStart(TripManager.TripEventArgs args, Color color)
    {
        customerDisplayController.TripStart(args.Customer, args.CustomerID);
        update();
    }

    private void onTripComplete(CustomerBehavior customer, int customerId)
    {
        customerDisplayController.TripComplete(customer, customerId);
        update();
    }

    private void update()
    {
        var sortedTimersIDs = sortedTimers();
        // Every slot is cleared first, so slots left over from finished trips end up empty; with
        // three slots and two trips, slot 2 stays cleared.
        for (int j = 0; j < cargoSlots.Count; j++)
        {
            cargoSlots[j].TripComplete();
        }

        for (int i = 0; i < sortedTimersIDs.Count; i++)
        {
            var (timer, customerId) = sortedTimersIDs[i];
            // Slot i gets the i-th most urgent customer, so the number of current customers must
            // not exceed the slot count, which is the cargo capacity.
            cargoSlots[i].SetCustomer(customerDisplayController.GetDisplay(customerId),
                                      customerId,
                                      colorController.GetColor(customerId),
                                      tripTimer);
        }
    }

    private List<(Timer timer, int customerId)> sortedTimers()
    {
        // Timers and customer IDs are paired by position. Both lists must therefore list trips in
        // the same order, and the timer list must be at least as long.
        var currentTimers = new List<Timer>(tripManager.GetComponent<TripTimerBehavior>().CurrentTimers());
        var currentCustomerIDs = tripManager.currentCustomerIDs();
        var sortedTimersIDs = new List<(Timer timer, int customerId)>(currentCustomerIDs.Count);
        for (int i = 0; i < currentCustomerIDs.Count; i++)
        {
            sortedTimersIDs.Add((currentTimers[i], currentCustomerIDs[i]));
        }
        // Sorts ascending by remaining time: with 12s and 5s left, the 5s customer comes first.
        sortedTimersIDs.Sort((first, second) => first.timer.RemainingTime().CompareTo(second.timer.RemainingTime()));
        return sortedTimersIDs;
    }
}
