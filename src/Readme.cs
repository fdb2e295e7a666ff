/*
 * ScriptableObject asset holding an icon, a title and headed text sections with link text and
 * URLs.
 */
using UnityEngine;

public class Readme : ScriptableObject {
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section {
        public string heading, text, linkText, url;
    }
}
