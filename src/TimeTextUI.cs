/*
 * Wraps a Text component. Setting Time rewrites the text as prefix, formatted time and suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTextUI : MonoBehaviour
{
    [SerializeField]
    private string textPrefix = "";
    [SerializeField]
    private string textSuffix = "";
    private float time;
    public float Time { 
        get {
            return time; 
        } 
        set {
            time = value;
            GetComponent<Text>().text = timeText(); 
        } 
    }

    public static string TimeText(float timeSeconds)
    {
        // Fractional seconds are dropped, and the rest is split into minutes and zero-padded
        // seconds: 125.7 gives 2:05.
        int timeInt = (int)timeSeconds;
        float minutes = timeInt / 60;
        float seconds = timeInt % 60;
        string timeString = minutes + ":";
        if (seconds < 10.0f)
            timeString += "0";
        return timeString + seconds;
    }

    private string timeText()
    {
        return textPrefix + TimeText(time) + textSuffix;
    }
}
