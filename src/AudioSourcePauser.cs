/*
 * Remembers whether an AudioSource was playing when paused, so that Unpause only resumes sources
 * that were playing.
 */
using UnityEngine;

public struct AudioSourcePauser
{
    private bool playing;

    /// <summary>
    /// Because the struct is copied by value, the updated copy has to be written back through ref.
    /// </summary>
    public static void Pause(ref AudioSourcePauser audioPauser, AudioSource audio)
    {
        audioPauser = audioPauser.Pause(audio);
    }

    public AudioSourcePauser Pause(AudioSource audio)
    {
        playing = audio.isPlaying;
        if (playing)
        {
            audio.Pause();
        }
        return this;
    }

    public void Unpause(AudioSource audio)
    {
        if (playing)
        {
            audio.Play();
        }
    }
}
