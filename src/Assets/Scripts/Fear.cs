/*
 * Tracks a victim's fear as a two-step level, normal or terrified, plus a death flag and one-shot
 * flags the AI reads and clears. The event methods funnel into Increase, which for non-cop victims
 * raises the level, clamps it at terrified, restarts the cooldown and sets the just-frightened
 * flag. Update runs the cooldown down while alive and drops the level back to normal once it
 * expires. Awake looks up the Victim that Increase needs.
 */
using UnityEngine;


public class Fear : MonoBehaviour
{
    //================================
    // ENUM TYPES
    //================================

    public enum FearState
    {
        normal,
		terrified
    }


    public float coolDownPeriodInSecs = 6.0f;

    private FearState currentFearState = FearState.normal;
    private FearState minFearState = FearState.normal;
    private bool isDead = false;
    /// <summary>
    /// Runs below zero without limit in Update; IsInCooldownPeriod treats any value at or below
    /// zero as expired.
    /// </summary>
    private float coolDownTimeLeft = 0.0f;
    private Victim victim;

    // flags used for ai think loop
    private bool hasJustBeenFrightened = false;

	private bool hasJustBumpedIntoGhostFace = false;

	private bool hasEverBumpedIntoGhostFace = false;

    //================================
    // ACCESSOR METHODS
    //================================
    public float GetCoolDownPeriod()
    {
        return coolDownPeriodInSecs;
    }

    public bool HasJustBeenFrightened
    {
        get { return hasJustBeenFrightened; }
        set { hasJustBeenFrightened = value; }
    }

	public bool HasJustBumpedIntoGhostFace
	{
		get { return hasJustBumpedIntoGhostFace; }
		set { hasJustBumpedIntoGhostFace = value; }
	}

	public bool HasEverBumpedIntoGhostFace
	{
		get { return hasEverBumpedIntoGhostFace; }
		set { hasEverBumpedIntoGhostFace = value; }
	}

    //================================
    // MONOBEHAVIOUR METHODS
    //================================
    void Awake()
    {
        isDead = false;
        currentFearState = FearState.normal;
        minFearState = FearState.normal;
        coolDownTimeLeft = 0.0f;
        victim = this.transform.GetComponent<Victim>();
    }

    void Update()
    {
        if (isDead == false)
        {
            coolDownTimeLeft -= Time.deltaTime;

            // Example with the default 6 seconds: a fright at time 0 keeps the victim terrified
            // until the timer passes below zero just after 6 seconds, then the level returns to
            // normal.
            if (coolDownTimeLeft < 0.0f && currentFearState > FearState.normal)
            {
                currentFearState = FearState.normal;
            }
        }
    }

    //================================
    // PUBLIC METHODS
    //================================

    public void SetSeenGhostFace()
    {
        Increase(1);
    }
	
	public void SetBumpedIntoGhostFace()
	{
		Increase(1);
		// Set on every bump for the AI to consume and clear; the ever flag stays true unless set
		// through its property.
		hasJustBumpedIntoGhostFace = true;
		
		if( hasEverBumpedIntoGhostFace == false )
		{
			hasEverBumpedIntoGhostFace = true;
		}
	}

    public void SetSeenCorpse()
    {
        Increase(1);
    }

    public void SetHasNoticedLightTurnedOffSinceLastTimeVisited()
    {
		// Zero points fails the numPoints > 0 test in Increase, so this call changes nothing.
		Increase(0);
    }

    public void SetSeenLightTurnOff()
    {
        Increase(1);
    }

    public void SeenGhostFaceWhenLightTurnedOn()
    {
        Increase(1);
    }

    public void SetTriedToUsePhoneWhenLineIsCut()
    {
        Increase(1);
    }

	public void SetAnsweredPhoneCallFromGhostFace()
    {
        Increase(1);
    }

    public void SetScaredBySpectreSound()
    {
        Increase(1);
    }

    public void Increase(int numPoints)
    {
		if( victim.GetVictimType() != Victim.VictimType.Cop )
		{

			if( numPoints > 0 )
			{
				hasJustBeenFrightened = true;
				coolDownTimeLeft = coolDownPeriodInSecs;
			
				// Enum arithmetic: normal is 0 and terrified is 1, so normal + 1 gives terrified
				// and terrified + 1 gives 2, which the clamp below pulls back.
				currentFearState += numPoints;

				if( currentFearState > FearState.terrified )
				{
					currentFearState = FearState.terrified;
				}
			}
		}
    }

    public void Decrement()
    {
        // With minFearState normal, this lowers terrified to normal and leaves normal unchanged;
        // the cooldown is not touched.
        if (currentFearState > minFearState)
        {
            currentFearState--;
        }
    }

    public void SetDead()
    {
        isDead = true;
    }

    public bool IsDead()
    {
        return isDead;
    }

    public bool IsInCooldownPeriod()
    {
        return coolDownTimeLeft > 0.0f;
    }

    public FearState GetFearState()
    {
        return currentFearState;
    }
}
