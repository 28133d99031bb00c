/*
 * Plays one clip per frame, chosen by the static playSound code that other scripts set: 1 click, 2
 * collect, 3 die, 4 pause, 5 unpause.
 */
using System;
using UnityEngine;
[Serializable]
public class audioManager : MonoBehaviour
{
    /// <summary>
    /// Zero means nothing is queued, and each played code is reset to zero, so a later write in the
    /// same frame replaces an earlier one.
    /// </summary>
    public static int playSound = 0;
    public AudioClip click;
    public AudioClip collect;
    public AudioClip die;
    public AudioClip pause;
    public AudioClip unpause;
    public void Start()
    {
    }
    public void Update()
    {
        // Any other value is left unplayed and not cleared.
        if (playSound == 1)
        {
            audio.clip = click;
            audio.Play();
            playSound = 0;
        }
        else if (playSound == 2)
        {
            audio.clip = collect;
            audio.Play();
            playSound = 0;
        }
        else if (playSound == 3)
        {
            audio.clip = die;
            audio.Play();
            playSound = 0;
        }
        else if (playSound == 4)
        {
            audio.clip = pause;
            audio.Play();
            playSound = 0;
        }
        else if (playSound == 5)
        {
            audio.clip = unpause;
            audio.Play();
            playSound = 0;
        }
    }
}
