/*
 * Also in edit mode, sizes this rect so that after its own scale it matches the parent's size; a
 * scale of 0.5 gives double the parent's size.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScaledFitTextUI : MonoBehaviour
{
    private void Update()
    {
        RectTransform trans = (RectTransform)this.transform;
        RectTransform parentTrans = (RectTransform)this.transform.parent;
        trans.sizeDelta = parentTrans.sizeDelta / trans.localScale;
    }
}
