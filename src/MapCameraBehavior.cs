/*
 * Follows the player from above: copies its horizontal position while keeping the camera's own
 * height, and matches its yaw while keeping the camera's pitch and roll.
 */
using UnityEngine;

public class MapCameraBehavior : MonoBehaviour
{
    [SerializeField]
    private Transform player;

    private void FixedUpdate()
    {
        Vector3 position = player.position;
        position.y = transform.position.y;
        transform.position = position;

        Vector3 angles = transform.rotation.eulerAngles;
        angles.y = player.rotation.eulerAngles.y;
        transform.rotation = Quaternion.Euler(angles);
    }
}
