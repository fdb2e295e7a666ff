/*
 * On each physics step, places this icon over the target at height y. If rotate is set, it also
 * lays the icon flat (90° about X), turned to the target's heading.
 */
using UnityEngine;

public class MinimapIconUI : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private bool rotate;
    [SerializeField]
    private float y;

    private void FixedUpdate()
    {
        if (rotate)
        {
            Vector3 eulers = new Vector3(90, target.rotation.eulerAngles.y, 0);
            transform.rotation = Quaternion.Euler(eulers);
        }
        Vector3 pos = target.position;
        pos.y = y;
        transform.position = pos;
    }
}
