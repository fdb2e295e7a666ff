/*
 * On each physics step, lays this icon flat over the target at height y, turned to the target's
 * heading.
 */
using UnityEngine;

public class PlayerIconUI : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float y;

    private void FixedUpdate()
    {
        Vector3 eulers = new Vector3(90, target.rotation.eulerAngles.y, 0);
        transform.rotation = Quaternion.Euler(eulers);
        Vector3 pos = target.position;
        pos.y = y;
        transform.position = pos;
    }
}
