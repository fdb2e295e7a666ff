/*
 * Shows the customer being carried as a small portrait: a camera renders a copy of the customer's
 * model into a 128 by 128 RenderTexture, exposed through Texture. Pausing freezes that copy's
 * Animator.
 */
using UnityEngine;

public class CustomerDisplayBehavior : PausableBehavior
{
    [SerializeField]
    private Camera cam;

    private RenderTexture texture;
    public RenderTexture Texture
    {
        get
        {
            return texture;
        }
    }

    public override void Pause()
    {
        if (customerObj != null)
        {
            customerObj.GetComponent<Animator>().enabled = false;
        }
    }

    public override void Unpause()
    {
        if (customerObj != null)
        {
            customerObj.GetComponent<Animator>().enabled = true;
        }
    }

    private GameObject customerObj;

    public void TripStart(CustomerBehavior customer)
    {
        gameObject.SetActive(true);
        // Clones the customer's first child, which is the animated actor, and removes its
        // Rigidbody and CustomerActorBehavior so the copy does not simulate physics. The whole
        // copy is then moved onto the Customer Display layer.
        customerObj = Instantiate(customer.transform.GetChild(0).gameObject, transform);
        Destroy(customerObj.GetComponent<Rigidbody>());
        Destroy(customerObj.GetComponent<CustomerActorBehavior>());
        customerObj.transform.localPosition = Vector3.zero;
        customerObj.transform.localRotation = Quaternion.identity;
        LayerUtility.SetLayerRecursively(customerObj.gameObject, LayerMask.NameToLayer("Customer Display"));
        // The texture is created by whichever of TripStart or Start runs first.
        if (texture == null)
        {
            texture = new RenderTexture(128, 128, 24);
            cam.targetTexture = texture;
        }
    }

    public void TripComplete(CustomerBehavior customer)
    {
        Destroy(customerObj);
        customerObj = null;
    }

    private void Start()
    {
        if (texture == null)
        {
            texture = new RenderTexture(128, 128, 24);
            cam.targetTexture = texture;
        }
    }


}
