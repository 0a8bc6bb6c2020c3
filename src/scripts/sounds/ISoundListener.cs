/// <summary>
/// Receives a notification carrying the SoundSource of a sound event.
/// </summary>
public interface ISoundListener
{
    void OnSoundEvent(SoundSource soundSource);
}
