/*
 * Picks two random clips and plays them back to back, scheduling the second on the audio DSP clock
 * to start exactly when the first ends.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class MusicController: MonoBehaviour
{
    public AudioSource audioSource1;
    public AudioSource audioSource2;

    public AudioClip[] audioClipArray;

    private AudioClip lastClip;

    void Start()
    {
        lastClip = null;
        audioSource1.clip = RandomClip();
        audioSource2.clip = RandomClip();
        audioSource1.PlayScheduled(AudioSettings.dspTime);
        
        double clip1Length = (double) audioSource1.clip.samples / audioSource1.clip.frequency; // eg. 10,000,000 samples / 44100 Hz -> 227 seconds
        
        audioSource2.PlayScheduled(AudioSettings.dspTime + clip1Length);
    }


    private AudioClip RandomClip()
    {
        // Up to three rerolls try to avoid repeating lastClip, so a repeat is still possible, and
        // with a single-clip array it is certain.
        int rerolls = 3; // re-rolls until a different clip is obtained

        AudioClip clip = audioClipArray[Random.Range(0, audioClipArray.Length)];
        while(clip == lastClip && rerolls > 0)
        {
            clip = audioClipArray[Random.Range(0, audioClipArray.Length)];
            rerolls--;
        }
        lastClip = clip;

        return clip;
    }

}
