using System;
using System.Collections.Generic;
using UnityEngine;

// Fades all the colors of all the MeshRenderer materials the same intensity.
public class GroupFader : MonoBehaviour
{
    // Don't invoke on MeshRenderers that do not represent transparent materials
    // since it sets the transparency of the Material too.
    [SerializeField]
    private List<MeshRenderer> meshRenderers;
    /// <summary>
    /// Filled in OnEnable in the same order as meshRenderers, and indexed in parallel with it.
    /// </summary>
    private List<float> initialAlphas;

    /// <summary>
    /// A scalar of 1 restores the starting alpha and 0 makes the renderer fully transparent. An
    /// alpha of 0.8 at 0.5 gives 0.4.
    /// </summary>
    public void UpdateAlphas(float alphaScalar)
    {
        int count = meshRenderers.Count;
        for (int i = 0; i < count; i++)
        {
            Color color = meshRenderers[i].material.color;
            color.a = initialAlphas[i] * alphaScalar;
            // Written to the _BaseColor shader property, so the material's shader must expose it.
            meshRenderers[i].material.SetColor(Shader.PropertyToID("_BaseColor"), color);
        }
    }

    /// <summary>
    /// Recorded on every enable, so alphas faded when the component was disabled become the new
    /// baseline.
    /// </summary>
    private void OnEnable()
    {
        initialAlphas = new List<float>(meshRenderers.Count);
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            initialAlphas.Add(meshRenderer.material.color.a);
        }
    }
}
