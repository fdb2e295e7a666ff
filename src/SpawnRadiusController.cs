/*
 * Each physics step moves the 2D spawn circle used for pedestrians relative to the player and
 * camera on the ground plane, and sizes and moves a visual marker to match.
 */
using UnityEngine;

public class SpawnRadiusController : MonoBehaviour
{
    [SerializeField]
    private float forwardDisFactor = 1;
    [SerializeField]
    private CircleCollider2D spawnRadius;
    [SerializeField]
    private Transform spawnRadiusVisualizer;
    [SerializeField]
    private Rigidbody playerRB;
    [SerializeField]
    private  CameraBehavior playerCam;

    public Vector2 SpawnRadiusPosition
    {
        get
        {
            // The circle's transform stores world x and z in its x and y, so this value is a
            // ground-plane point.
            return spawnRadius.transform.position;
        }
    }
    public float SpawnRadius
    {
        get
        {
            return spawnRadius.radius;
        }
    }

    void FixedUpdate()
    {
        Vector3 cp = playerCam.transform.position;
        Vector3 pp = playerRB.position;
        Vector2 cp2 = new Vector2(cp.x, cp.z);
        Vector2 pp2 = new Vector2(pp.x, pp.z);
        Vector2 diff = playerCam.Distance * (cp2 - pp2).normalized;
        // The centre is the player plus (1 − forwardDisFactor) times a camera-distance offset
        // pointing toward the camera. The default of 1 centres the circle on the player, and 0
        // puts it a full camera distance toward the camera.
        Vector2 newCirclePos = pp2 + diff - forwardDisFactor * diff;

        spawnRadius.transform.position = newCirclePos;
        spawnRadiusVisualizer.localScale = new Vector3(spawnRadius.radius * 2, 2, spawnRadius.radius * 2);
        spawnRadiusVisualizer.position = new Vector3(newCirclePos.x, 10, newCirclePos.y);
    }
}
