/*
 * Each frame, sets a mask's height to the player's boost percentage of the height the mask had at
 * start.
 */
using UnityEngine;

public class BoostGaugeUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform maskRectTrans;
    [SerializeField]
    private PlayerBoostBehavior playerBoost;

    private float maxHeight;

    private void Start()
    {
        maxHeight = maskRectTrans.rect.height;
    }

    private void Update()
    {
        // Percent is used as a 0 to 1 fraction: 0.5 with a 200-unit mask gives a height of 100.
        float height = playerBoost.Percent() * maxHeight;
        maskRectTrans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
}
