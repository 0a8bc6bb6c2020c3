using UnityEngine;

// A cop's shot at GhostFace: loud, heard far around GhostFace's position.
public class SoundSource_GunShot : SoundSource
{
    public void SetDetails(GameObject emitter, Collider room)
    {
        SetDetails(emitter, room, 2.0f, 15.0f);
    }
}
