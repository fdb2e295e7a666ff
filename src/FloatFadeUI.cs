/*
 * Floats a UI text by a fixed offset and fades it out after Play is called. Start records the
 * resting position and makes the text invisible. Play snaps the text back to that position, makes
 * it opaque and starts the clock. FixedUpdate then moves it toward origin plus deltaMove and
 * lowers its alpha once fadeStart seconds have passed, over fadeDur seconds. Calling Play again
 * restarts the effect from the origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatFadeUI : MonoBehaviour
{
    [SerializeField]
    private Vector2 deltaMove = new Vector2(0, 10);
    [SerializeField]
    private float moveDur = 1.0f;
    [SerializeField]
    private float fadeStart = 1.0f;
    [SerializeField]
    private float fadeDur = 1.0f;

    private Vector2 origin;
    private float speed;
    private float startTime;
    private bool playing;

    private void Start()
    {
        var rectTrans = GetComponent<RectTransform>();
        origin = new Vector2(rectTrans.position.x, rectTrans.position.y);
        var text = GetComponent<Text>();
        Color color = text.color;
        color.a = 0;
        text.color = color;
    }

    private void FixedUpdate()
    {
        if (playing)
        {
            var rectTrans = GetComponent<RectTransform>();
            Vector2 dest = origin + deltaMove;
            Vector2 toDest = dest - (Vector2)rectTrans.position;
            // Each step covers the full distance times the share of moveDur that has passed: 10
            // units over 1s with 0.02s steps gives 0.2 units.
            float moveScalar = (dest - origin).magnitude * Time.deltaTime / moveDur;
            // Snapping once within one step stops the text from overshooting dest.
            if (toDest.magnitude <= moveScalar)
            {
                rectTrans.position = dest;
            }
            else
            {
                rectTrans.position += (Vector3)(toDest * moveScalar / toDest.magnitude);
            }
            float time = Time.time - startTime;

            var text = GetComponent<Text>();
            Color color = text.color;
            // With fadeStart 1 and fadeDur 1, alpha stays 1 until 1s, is 0.5 at 1.5s and is 0 from
            // 2s on.
            color.a = 1 - Mathf.Clamp((time - fadeStart) / fadeDur, 0, 1);
            text.color = color;
        }
    }

    public void Play()
    {
        var rectTrans = GetComponent<RectTransform>();
        // Keeps the current z, so only x and y are reset to the origin.
        rectTrans.position = new Vector3(origin.x, origin.y, rectTrans.position.z);
        startTime = Time.time;
        var text = GetComponent<Text>();
        Color color = text.color;
        color.a = 1;
        text.color = color;
        playing = true;
    }
}
