// Stand-in for the Unity engine, not the engine: UI components as state holders.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = new Color(1, 1, 1); }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : MonoBehaviour
    {
        /// <summary>The control that has the keyboard or gamepad focus.</summary>
        public static Selectable CurrentSelected { get; set; }
        public void Select() => CurrentSelected = this;
    }
    public class Button : Selectable { }
    public class Slider : Selectable { public float value; }
}
