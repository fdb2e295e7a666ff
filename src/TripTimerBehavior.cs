using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one countdown per customer index and raises TripFail when a running one expires.
/// </summary>
public class TripTimerBehavior : MonoBehaviour
{
    private List<Timer> timers;
    private List<bool> running;

    public List<Timer> Timers => this.timers;
    public List<bool> Running => this.running;

    public delegate void TripFailed(int customerId);

    public event TripFailed TripFail;

    /// <summary>
    /// Initializes for the given number of customers.  Customers with the
    /// same ID will be used with the Timer for the same index.
    /// </summary>
    /// <param name="customerCount">
    /// The number of customers being tracked.
    /// </param>
    public void Init(int customerCount)
    {
        this.timers = new List<Timer>(customerCount);
        this.running = new List<bool>(customerCount);

        // Initial values for each timer.
        for (int i = 0; i < customerCount; i++)
        {
            this.timers.Add(new Timer());
            this.running.Add(false);
        }
    }

    /// <summary>
    /// Initializes for a customer with a custom capped time limit.
    /// </summary>
    /// <param name="customerId">
    /// The ID of the customer governed by the newly initialized timer. 
    /// </param>
    /// <param name="timeCap">
    /// The limit of the timer's time.
    /// </param>
    public void Init(int customerId, float timeCap)
    {
        // Replaces the slot's timer outright, restarting the countdown from timeCap.
        this.timers[customerId] = new Timer(timeCap);
        this.running[customerId] = true;
    }


    /// <summary>
    /// The number of timers currently running.
    /// </summary>
    /// <returns>
    /// The number of running timers.
    /// </returns>
    public int RunningCount()
    {
        int running = 0;

        foreach (bool b in this.running)
        {
            if (b)
            {
                running++;
            }
        }

        return running;
    }

    /// <summary>
    /// Surface the current list (in order of customer ID) of timers.
    /// </summary>
    /// <returns>
    /// The list of current timers.
    /// </returns>
    public List<Timer> CurrentTimers()
    {
        List<Timer> current = new List<Timer>();

        for (int i = 0; i < this.timers.Count; i++)
        {
            if (this.running[i])
            {
                current.Add(this.timers[i]);
            }
        }

        return current;
    }

    /// <summary>
    /// Returns the remaining time for a given customer.
    /// </summary>
    /// <param name="customerID">
    /// The customer whose remaining time to get.
    /// </param>
    /// <returns>
    /// Ths amount of time remaining for the given customer's timer.
    /// </returns>
    public float RemainingTime(int customerID)
    {
        return this.timers[customerID].RemainingTime();
    }

    private void Start()
    {
        this.GetComponent<TripManager>().CustomerTripComplete +=
            this.onTripComplete;
    }

    private void Update()
    {
        for (int i = 0; i < this.timers.Count; i++)
        {
            // Update on the timer is only called while the slot is running, and it returns true
            // when time is up.
            if (this.running[i] && this.timers[i].Update())
            {
                // Cleared before raising TripFail so each expiry reports once, even though the
                // handler may start a new timer in this slot.
                this.running[i] = false;

                if (this.TripFail != null)
                {
                    this.TripFail.Invoke(i);
                }
            }
        }
    }

    private void onTripComplete(
        CustomerBehavior customer, 
        int customerId )
    {
        // Stops the timer on success or failure so it cannot fail a trip that is already finished.
        this.running[customerId] = false;
    }
}
