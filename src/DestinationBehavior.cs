/*
 * Marks where a carried customer must be dropped off. Init(Color) moves the marker to the
 * customer's Destination and tints both the marker and its skybeam. A grounded player inside its
 * trigger completes the job, TripFailed fails it, and both outcomes deactivate the marker.
 */
using UnityEngine;

public class DestinationBehavior : MonoBehaviour
{
    public CustomerBehavior customer;

    private GameObject player;
    private TripManager tripManager;

    public void Init(TripManager tripManager, GameObject player, CustomerBehavior customer)
    {
        this.tripManager = tripManager;
        this.player = player;
        this.customer = customer;
    }

    public void SetColor(Color color)
    {
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (var r in renderers)
        {
            // Each renderer keeps its own alpha, so only the hue changes on transparent parts.
            color.a = r.material.color.a;
            r.material.SetColor(Shader.PropertyToID("_BaseColor"), color);
        }
    }

    /// <summary>
    /// customer must already be set, either by the other Init or by direct assignment.
    /// </summary>
    public void Init(Color color)
    {
        transform.position = customer.Destination;
        transform.gameObject.SetActive(true);
        SetColor(color);
        GetComponentInChildren<SkybeamBehavior>().SetColor(color);
        Debug.Log("skybeam color1: " + color + "desination" + transform.gameObject.name);
    }

    public void TripFailed()
    {
        customer.JobFailed();
        gameObject.SetActive(false);
    }

    private void OnTriggerStay(Collider other)
    {
        PlayerColliderBehavior pcb = other.GetComponent<PlayerColliderBehavior>();
        // Landing is required, so a player passing over in the air does not finish the trip.
        if (pcb != null && pcb.GroundedChecker.IsGrounded)
        {
            customer.JobComplete();
            gameObject.SetActive(false);
        }
    }

    void onTripFail(Trip t)
    {
        customer.JobFailed();
        gameObject.SetActive(false);
    }
}
