using UnityEngine;

// GhostFace running: the footsteps are heard in his room and close by.
public class SoundSource_RunningFootsteps : SoundSource
{
    public void SetDetails(GameObject emitter, Collider room)
    {
        SetDetails(emitter, room, 1.0f, 3.0f);
    }
}
