/*
 * Runs taxi trips for a fixed number of customers, keeping customers, trips and TripTimerBehavior
 * timers aligned by index, so a customer's position in the customers list is its ID everywhere.
 * Start turns the trip spawner children into a location list, creates the customers and gives each
 * a random pickup and drop-off. A successful boarding marks the trip active, stamps its start time
 * and starts that customer's timer. Serving the customer or the timer running out clears the trip,
 * reassigns the same customer at once, and raises the success or failure event, then the
 * completion events.
 */
using System.Collections.Generic;
using UnityEngine;

public class TripManager : MonoBehaviour
{
    /// <summary>
    /// Private data container for additional trip fields used only
    /// in the TripManager class.  Just composes/extends the public Trip
    /// struct.
    /// </summary>
    private class TripData
    {
        /// <summary>
        /// Both are indexes into tripTransforms and into the spawner's UsedLocations.
        /// </summary>
        public int FromId;
        public int ToId;
        /// <summary>
        /// True from a successful boarding until clearTrip; a freshly assigned trip starts
        /// inactive.
        /// </summary>
        public bool Active;
        public float TimeStarted;
    }

    public delegate void CompletedTripDel(Trip trip, float timeEnd);
    public delegate void CustomerResetDel(CustomerBehavior customer, int customerID);
    public delegate void CustomerTripDel(CustomerBehavior customer, int customerId);
    public delegate void TripDel(Trip trip);

    [SerializeField] private CustomerFactory customerFactory;
    [SerializeField] private ScoreController scoreController;
    [SerializeField] private Transform tripCollection;
    [SerializeField] private ColorController colorController;
    /// <summary>
    /// Whatever is set in the inspector is replaced in Start by the children of tripCollection.
    /// </summary>
    [SerializeField] private List<TransformStruct> tripTransforms;
    [SerializeField] private int customerCount = 1;

    private RandomSpawner randomSpawner;
    private List<CustomerBehavior> customers;
    /// <summary>
    /// trips[i] always belongs to customers[i]; after Start, entries are replaced but never added
    /// or removed.
    /// </summary>
    private List<TripData> trips;
    private int[] tripIds;
    private float currentTripTimeStart;

    public int CustomerCount => this.customerCount;

    public event System.EventHandler<TripEventArgs> TripStarted;
    public event System.EventHandler<TripEventArgs> TripCompleted;
    public event CustomerResetDel CustomerReset;
    public event CustomerTripDel CustomerTripStart;
    public event CustomerTripDel CustomerTripComplete;
    public event CompletedTripDel TripComplete;
    public event CompletedTripDel TripSuccess;
    public event TripDel TripFail;
    public event TripDel TripStart;

    /// <summary>
    /// TripID is the trip's pickup location index (FromId), not a running count, and CustomerID is
    /// the index in customers.
    /// </summary>
    public class TripEventArgs
    {
        public Trip Trip;
        public CustomerBehavior Customer;
        public int TripID;
        public int CustomerID;
    }

    /// <summary>
    /// Builds a new Trip for each active entry, in customer-index order; customers still waiting
    /// for pickup are left out.
    /// </summary>
    public List<Trip> currentTrips()
    {
        List<Trip> currentTrips = new List<Trip>();

        foreach (TripData td in this.trips)
        {
            if (td.Active)
            {
                currentTrips.Add(this.tripDataToTrip(td));
            }
        }

        return currentTrips;
    }

    /// <summary>
    /// Returns pickup location indexes, not customer IDs; if only customer 2 is riding from
    /// location 7, the result is [7].
    /// </summary>
    public List<int> currentTripIds()
    {
        List<int> currentTrips = new List<int>();

        for (int i = 0; i < this.trips.Count; i++)
        {
            if (this.trips[i].Active)
            {
                currentTrips.Add(this.trips[i].FromId);
            }
        }

        return currentTrips;
    }

    /// <summary>
    /// Surfaces the list of currently active customers, meaning that they
    /// are currently either waiting for or currently in trips.  If a Customer
    /// is in a list of current customers, then they're part of the game right
    /// now.
    /// </summary>
    /// <returns>
    /// The list of currently-active customers.
    /// </returns>
    public List<CustomerBehavior> currentCustomers()
    {
        // Only customers whose trip is marked active, which happens at boarding, are included.
        List<CustomerBehavior> currentCustomers = new List<CustomerBehavior>();

        for (int i = 0; i < this.trips.Count; i++)
        {
            if (this.trips[i].Active)
            {
                currentCustomers.Add(this.customers[i]);
            }
        }

        return currentCustomers;
    }


    /// <summary>
    /// The IDs are list indexes, so they match currentCustomers entry for entry.
    /// </summary>
    public List<int> currentCustomerIDs()
    {
        List<int> ids = new List<int>();

        for (int i = 0; i < this.trips.Count; i++)
        {
            if (this.trips[i].Active)
            {
                ids.Add(i);
            }
        }

        return ids;
    }

    /// <summary>
    /// Order matters: the location list and spawner must exist before assignTrip, and trips must be
    /// filled before assignTrip overwrites entry i. CustomerReset is raised here, so only handlers
    /// attached before Start receive it.
    /// </summary>
    private void Start()
    {
        // Create TransformStructs for trip spawner locations to remove the
        // TripSpawner GameObjects.
        int tripCount = tripCollection.childCount;
        this.tripTransforms = new List<TransformStruct>(tripCount);
        foreach (Transform t in tripCollection)
        {
            this.tripTransforms.Add(new TransformStruct(t));
        }
        // The spawner container is destroyed only after its children have been read into
        // tripTransforms.
        Destroy(tripCollection.gameObject);

        this.randomSpawner = new RandomSpawner(tripCount);
        this.trips = new List<TripData>(this.customerCount);

        for (int i = 0; i < this.customerCount; i++)
        {
            this.trips.Add(new TripData());
        }

        this.customers =
            this.customerFactory.InstantiateCustomers(this.customerCount);

        for (int i = 0; i < this.customerCount; i++)
        {
            this.customers[i].CustomerServed += this.onCustomerServed;
            this.customers[i].AttemptingBoard += this.onAttemptingBoard;

            this.assignTrip(i);

            if (this.CustomerReset != null)
            {
                this.CustomerReset.Invoke(this.customers[i], i);
            }
        }

        // Sizing the timers to the customer count keeps timer i paired with customer i, and
        // TripFail then arrives with that index.
        this.GetComponent<DestinationController>().Init(this, this.customers);
        this.GetComponent<TripTimerBehavior>().Init(this.customers.Count);
        this.GetComponent<TripTimerBehavior>().TripFail +=
            this.onTripFail;
    }

    private void Update()
    {
    }

    private Trip tripDataToTrip(TripData tripData)
    {
        return new Trip(
            this.tripTransforms[tripData.FromId].position,
            this.tripTransforms[tripData.ToId].position,
            tripData.TimeStarted);
    }

    /// <summary>
    /// Overwrites the customer's TripData with a fresh, inactive one, moves the customer to the
    /// pickup transform, points it at the drop-off and activates it.
    /// </summary>
    private void assignTrip(int customerId)
    {
        TripData tripData = this.randomTrip();
        this.trips[customerId] = tripData;

        // Set initial pickup point rotation for each customer
        this.customers[customerId].transform.position =
            this.tripTransforms[tripData.FromId].position;
        this.customers[customerId].transform.rotation =
            this.tripTransforms[tripData.FromId].rotation;

        this.customers[customerId].Destination =
            this.tripTransforms[tripData.ToId].position;

        this.customers[customerId].gameObject.SetActive(true);
    }

    /// <summary>
    /// Stamps the customer's trip with the current time and raises whichever start events have
    /// subscribers, keying the TripEventArgs by pickup location.
    /// </summary>
    private void onCustomerPickedUp(CustomerBehavior customer)
    {
        // Each trip keeps its own start time, so a later pickup leaves the others' as they were.
        currentTripTimeStart = TimeController.Time;

        int customerId = customers.IndexOf( customer );
        trips[customerId].TimeStarted = currentTripTimeStart;

        if (this.TripStart != null)
        {
            TripData td = trips[customerId];
            Trip currentTrip = tripDataToTrip(td); 

            td.Active = true;
            this.GetComponent<TripTimerBehavior>().Init( 
                customerId,
                scoreController.CalcTripTimeLimit(currentTrip) );

            this.TripStart.Invoke( currentTrip );
        }

        if (this.CustomerTripStart != null)
        {
            this.CustomerTripStart.Invoke(
                customer, this.customers.IndexOf(customer));
        }

        if (this.TripStarted != null)
        {
            TripData td = this.trips[customerId];

            Trip chosenTrip = this.tripDataToTrip(
                td);

            TripEventArgs eargs = new TripEventArgs
            {
                Trip = chosenTrip,
                Customer = customer,
                TripID = td.FromId,
                CustomerID = customerId
            };

            this.callTripStarted(eargs);
        }
    }

    /// <summary>
    /// Raises TripComplete, CustomerTripComplete and TripCompleted in that order, each only if it
    /// has subscribers; TripTimerBehavior handles CustomerTripComplete by stopping that customer's
    /// timer.
    /// </summary>
    private void callTripComplete(
        Trip trip,
        CustomerBehavior customer,
        int tripId,
        int customerId )
    {
        if (this.TripComplete != null)
        {
            this.TripComplete.Invoke(trip, TimeController.Time);
        }

        if (this.CustomerTripComplete != null)
        {
            this.CustomerTripComplete.Invoke(customer, customerId);
        }

        if (this.TripCompleted != null)
        {
            TripEventArgs eargs = new TripEventArgs
            {
                Trip = trip,
                Customer = customer,
                TripID = tripId,
                CustomerID = customerId
            };

            this.TripCompleted(this, eargs);
        }
    }

    private void callTripStarted(TripEventArgs args)
    {
        this.TripStarted(this, args);
    }

    /// <summary>
    /// Clears the trip data for the given customer.
    /// </summary>
    /// <param name="id">
    /// The customer ID whose trip to clear.
    /// </param>
    /// <returns>
    /// The read trip data for the given ID.
    /// </returns>
    private TripData clearTrip(int id)
    {
        // td is read before assignTrip replaces trips[id], so the returned data describes the
        // finished trip, not the new one.
        TripData td = this.trips[id];

        td.Active = false;

        this.assignTrip(id);
        // The finished trip's locations stay flagged in UsedLocations while assignTrip picks the
        // new pair, and are freed only afterwards.
        this.randomSpawner.UsedLocations[td.FromId] =
            false;
        this.randomSpawner.UsedLocations[td.ToId] = false;

        return td;
    }

    /// <summary>
    /// The cleared TripData still holds the finished trip's locations and start time, so the Trip
    /// sent with TripSuccess and the completion events describes the delivery just made.
    /// </summary>
    private void onCustomerServed(CustomerBehavior customer)
    {
        int id = this.customers.IndexOf(customer);
        TripData td = this.clearTrip(id);
        Trip trip = this.tripDataToTrip(td);

        if (this.TripSuccess != null)
        {
            this.TripSuccess.Invoke(trip, TimeController.Time);
        }

        this.callTripComplete(
            trip,
            customer, 
            td.FromId,
            this.customers.IndexOf(customer));
    }

    /// <summary>
    /// TripTimerBehavior calls this when customer customerId's timer runs out, and has already
    /// marked that timer stopped.
    /// </summary>
    private void onTripFail(int customerId)
    {
        TripData td = this.clearTrip(customerId);

        Trip trip = this.tripDataToTrip(td);

        if (this.TripFail != null)
        {
            this.TripFail.Invoke(trip);
        }

        this.callTripComplete(
            trip,
            this.customers[customerId], 
            td.FromId,
            customerId);
    }

    private void onAttemptingBoard( 
        CustomerBehavior customer,
        Transform taxi )
    {
        // PlayerCargo decides whether this taxi can take the customer; when it refuses, nothing
        // here changes.
        if( taxi.GetComponent<PlayerCargo>()
                .AttemptBoarding( customer ) )
        {
            customer.Board();

			this.currentTripTimeStart =
                TimeController.Time;

            int customerId =
                this.customers.IndexOf(customer);
            TripData td = this.trips[customerId];
            // The start time is stored before the Trip is built, so the Trip passed to the time
            // limit and the events carries it.
            td.TimeStarted = this.currentTripTimeStart;

            Trip trip = this.tripDataToTrip(td);

            td.Active = true;

            // Replaces this customer's timer with a new one capped at the score controller's limit
            // for this trip, and marks it running.
            this.GetComponent<TripTimerBehavior>().Init(
                customerId,
                this.scoreController.CalcTripTimeLimit(trip)
            );

            if (this.TripStart != null)
            {
                this.TripStart.Invoke(trip);
            }

            if (this.CustomerTripStart != null)
            {
                this.CustomerTripStart.Invoke(
                    customer, customerId);
            }

            if (this.TripStarted != null)
            {
                TripEventArgs eargs =
                    new TripEventArgs
                    {
                        Trip = trip,
                        Customer = customer,
                        TripID = td.FromId,
                        CustomerID = customerId
                    };

                this.callTripStarted(eargs);
            }
        }
    }

    private TripData randomTrip()
    {
        // Pick an id distinct from any currently in use.
        return new TripData
        {
            FromId = this.randomSpawner.randomLocation(),
            ToId = this.randomSpawner.randomLocation()
        };
    }
}
