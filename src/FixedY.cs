/*
 * Pins the object's world Y to a set value at start and every frame, leaving X and Z free to move.
 */
using UnityEngine;

public class FixedY : MonoBehaviour
{
    [SerializeField]
    private float y;

    private void Start()
    {
        Vector3 fixedPos = transform.position;
        fixedPos.y = y;
        transform.position = fixedPos;
    }

    private void Update()
    {
        Vector3 fixedPos = transform.position;
        fixedPos.y = y;
        transform.position = fixedPos;
    }
}
