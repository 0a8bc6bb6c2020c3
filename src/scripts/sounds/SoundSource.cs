using UnityEngine;

// A sound victims can hear (Sound.Notify tells them): heard within its range of where it was
// made, or anywhere in its room. It destroys itself when its time is up.
public class SoundSource : MonoBehaviour
{
    protected GameObject emitter;
    protected Collider room;
    protected float range = 5.0f;
    protected float timeLeft;

    // A lasting sound that moves with its emitter (GhostFace's spectre).
    public void SetDetails(GameObject emitter, float duration)
    {
        this.emitter = emitter;
        transform.position = emitter.transform.position;
        transform.parent = emitter.transform;
        timeLeft = duration;
    }

    // A short sound made where the emitter is, in the given room.
    protected void SetDetails(GameObject emitter, Collider room, float duration, float range)
    {
        this.emitter = emitter;
        this.room = room;
        this.range = range;
        transform.position = emitter.transform.position;
        timeLeft = duration;
    }

    public bool CanBeHeard(Victim victim)
    {
        if (victim.gameObject == emitter)
        {
            return false;
        }
        if (room != null && victim.GetCurrentRoom() == room)
        {
            return true;
        }
        return (victim.transform.position - GetPosition()).sqrMagnitude < range * range;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            Destroy(gameObject);
        }
    }
}
