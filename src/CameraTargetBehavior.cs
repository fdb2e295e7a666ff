using UnityEngine;

public class CameraTargetBehavior : MonoBehaviour
{
    [SerializeField]
    private CameraBehavior cam;

    /// <summary>
    /// Object the camera should follow
    /// </summary>
    [SerializeField]
    private Rigidbody targetRB;

    /// <summary>
    /// Feeds the target's yaw to the camera each physics step; CameraBehavior adds its own offset
    /// on top.
    /// </summary>
    private void FixedUpdate()
    {
        cam.theta = targetRB.rotation.eulerAngles.y;
    }
}
