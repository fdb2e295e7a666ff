/*
 * Tints every MeshRenderer under this object by setting "_BaseColor" on each renderer's material,
 * and logs each change.
 */
using UnityEngine;


public class SkybeamBehavior : MonoBehaviour
{
    public void SetColor(Color c)
    {
        MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in mrs)
        {
            mr.material.SetColor("_BaseColor", c);
            Debug.Log($"shader color {c}" + $"Material {mr.name}");
        }
    }
}
