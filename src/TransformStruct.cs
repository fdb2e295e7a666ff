/*
 * A copy of a Transform's world position and rotation, taken at construction.
 */
using UnityEngine;

public struct TransformStruct
{
    public Vector3 position;
    public Quaternion rotation;

    public TransformStruct(Transform t)
    {
        position = t.position;
        rotation = t.rotation;
    }
}
