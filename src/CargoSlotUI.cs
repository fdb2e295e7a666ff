/*
 * Shows one cargo slot. SetCustomer tints the slot's Image with the customer's color, shows the
 * child, sets the portrait texture and binds the trip timer display to that customer. TripComplete
 * restores the Image color recorded in Start and hides the child.
 */
using UnityEngine;
using UnityEngine.UI;

public class CargoSlotUI : MonoBehaviour
{
    [SerializeField]
    private GameObject primaryChild;
    [SerializeField]
    private RawImage rawImage;
    [SerializeField]
    private TripTimerUI tripTimerUI;

    private CustomerDisplayBehavior customer;
    private Color emptyColor;

    public void SetCustomer(CustomerDisplayBehavior customer, int customerID, Color color, TripTimerBehavior tripTimer)
    {
        this.customer = customer;
        this.GetComponent<Image>().color = color;
        primaryChild.gameObject.SetActive(true);
        rawImage.texture = customer.Texture;
        tripTimerUI.Init(tripTimer, customerID);
    }

    public void TripComplete()
    {
        GetComponent<Image>().color = emptyColor;
        primaryChild.gameObject.SetActive(false);
    }

    private void Start()
    {
        emptyColor = GetComponent<Image>().color;
    }
}
