using UnityEngine;

// A phone (on or under an object tagged "phone"). GhostFace's phone call makes it ring until
// a victim answers it or the call ends; the ring is the phone's own audio source.
public class Phone : MonoBehaviour
{
    private bool isRinging;

    public void StartRinging()
    {
        if (isRinging)
        {
            return;
        }
        isRinging = true;

        if (audio != null)
        {
            audio.loop = true;
            audio.volume = Constants.generalFXVolume;
            audio.Play();
        }
    }

    public void StopRinging()
    {
        if (!isRinging)
        {
            return;
        }
        isRinging = false;

        if (audio != null)
        {
            audio.Stop();
        }
    }
}
