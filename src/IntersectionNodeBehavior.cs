/*
 * An intersection node that stores one serialized IntersectionNodeBehavior reference and runs in
 * edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IntersectionNodeBehavior : MonoBehaviour
{
    [SerializeField]
    IntersectionNodeBehavior N;

    void Update()
    {
    }
}
