using UnityEngine;

// A victim's scream: heard in the screamer's room and a good way around it.
public class SoundSource_Scream : SoundSource
{
    public void SetDetails(GameObject emitter, Collider room)
    {
        SetDetails(emitter, room, 2.0f, 8.0f);
    }
}
