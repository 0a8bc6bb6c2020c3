/*
 * Listens for sounds for the Victim on the same object: Awake registers it with Sound, which then
 * delivers sound events to OnSoundEvent. Only sounds the living victim can hear are kept, each
 * replacing the previous one along with its position, so callers see the latest heard source.
 */
using UnityEngine;

public class Hearing : MonoBehaviour, ISoundListener 
{
    SoundSource soundSource=null;  //contains last source of sound
    Vector3 lastRecordedSoundPos;
    float waitTimeBetweenSoundSourceInvestigationsInSecs = 2.0f;
    float timeSinceLastInvestigatedSoundSource;

    Victim victim;

    void Awake()
    {
		Sound.Attach(this);
        soundSource = null;
        timeSinceLastInvestigatedSoundSource = waitTimeBetweenSoundSourceInvestigationsInSecs;
        victim = GetComponent<Victim>();
        timeSinceLastInvestigatedSoundSource = waitTimeBetweenSoundSourceInvestigationsInSecs;
    }
	void Update()
	{
        // The timer stops once the victim is dead.
        if(!victim.GetFear().IsDead())
            timeSinceLastInvestigatedSoundSource += Time.deltaTime;
	}

	public void OnSoundEvent(SoundSource soundSource)
	{
		if (victim != null&& soundSource.CanBeHeard(victim) && !victim.GetFear().IsDead())
		{
            if (soundSource.CanBeHeard(victim))
            {
                this.soundSource = soundSource;     //record the hearable source
                // Vector3 is a struct, so this stores a copy of the position at the moment the
                // sound was heard.
                this.lastRecordedSoundPos = soundSource.GetPosition();  //record its position
            }
		}
	}

    public bool CanHearSomething() {
        return soundSource != null;
    }

    public SoundSource GetSoundSource()
    {
        return soundSource;
    }

    public Vector3 GetPositionOfLatestSoundHeard()
    {
        return lastRecordedSoundPos;
    }

}
