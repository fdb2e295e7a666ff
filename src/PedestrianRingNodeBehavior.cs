using UnityEngine;

public class PedestrianRingNodeBehavior : MonoBehaviour
{
    public static void Init(
        EdgeCollider2D edgeCollider,
        Vector3 beginPos,
        Vector3 endPos)
    {
        // The node's XZ becomes the collider's XY, because the physics is 2D on the ground plane.
        edgeCollider.points = new Vector2[] {
                    new Vector2(beginPos.x, beginPos.z),
                    new Vector2(endPos.x, endPos.z)};
    }

    private bool hit = false;
    public bool Hit
    {
        get => hit;
    }

    /// <summary>
    /// Hit is true while anything stays in the trigger. It is cleared in FixedUpdate, just before the
    /// physics step whose callbacks set it again, so frames without a physics step keep the last one.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        hit = true;
    }

    private void FixedUpdate()
    {
        hit = false;
    }
}
