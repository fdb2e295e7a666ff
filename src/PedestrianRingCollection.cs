using UnityEngine;

public class PedestrianRingCollection : MonoBehaviour
{
    [SerializeField]
    private PedestrianRingsBehavior bakeObject;

    public void Bake()
    {
        bakeObject.Bake(this.transform);
    }

    // Start is called before the first frame update
    private void Start()
    {
        // The ring authoring hierarchy is needed only for baking, so it is hidden at runtime.
        gameObject.SetActive(false);
    }
}
