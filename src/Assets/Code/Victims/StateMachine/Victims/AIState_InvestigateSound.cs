using UnityEngine;

/*
 * The victim has heard a sound (a scream, a gun shot, running footsteps...) and goes to see what
 * made it. The following behaviours are represented by this state:
 * - the victim walks to the most noticeable sound it can hear (the nearest), or else to where the 
 *   latest sound it heard came from (Hearing.GetPositionOfLatestSoundHeard)
 * - when it hears another sound on the way, it heads for that one
 * - once there (or when it cannot get any closer), it stands and looks towards the sound for a moment
 * 
 * It can be interrupted once the victim has looked.
 */

public class AIState_InvestigateSound: IState<Victim>
{
	float timeToLookAround = 2f;
	float timeSpentLooking;
	bool hasArrived;
	SoundSource soundHeard;
	Vector3 soundPosition;
	Vector3 moveTarget;
	Victim victimObj;
	
	public void Enter(Victim victim)
	{
		victimObj = victim;
		victim.GetFollow().speed = victim.walkSpeed;
		MoveToSound(victim);
	}
	
	public void Update(Victim victim)
	{
		// head for a new sound heard on the way
		SoundSource latestSoundHeard = victim.GetHearing().GetSoundSource();
		if (latestSoundHeard != null && latestSoundHeard != soundHeard)
		{
			MoveToSound(victim);
			return;
		}
		
		if (hasArrived == false)
		{
			if (victim.IsPathError() || victim.GetFollow().HasReachedTarget() || victim.GetFollow().IsStuck())
			{
				hasArrived = true;
				victim.StopMoving();
			}
		}
		else
		{
			timeSpentLooking += Time.deltaTime;
			
			Vector3 toSound = soundPosition - victim.transform.position;
			toSound.y = 0;
			
			if (toSound.sqrMagnitude > 0.25f && victim.IsDirectlyFacingPosition(soundPosition) == false)
			{
				victim.GetFollow().RotateTowards(soundPosition);
			}
		}
	}
	
	private void MoveToSound(Victim victim)
	{
		hasArrived = false;
		timeSpentLooking = 0f;
		soundHeard = victim.GetHearing().GetSoundSource();
		
		SoundSource mostNoticableSound = Sound.GetMostNoticableSound(victim);
		if (mostNoticableSound != null)
		{
			soundPosition = mostNoticableSound.GetPosition();
		}
		else
		{
			soundPosition = victim.GetHearing().GetPositionOfLatestSoundHeard();
		}
		
		moveTarget = soundPosition;
		moveTarget.y = 0;
		victim.MoveToTarget(moveTarget);
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return hasArrived && timeSpentLooking > timeToLookAround;
	}
	
	public bool HasFailed(Victim victim)
	{
		return false;
	}
	
	public int GetPriority()
	{
		return 1;
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(soundPosition, 0.3f);
		Gizmos.DrawLine(victimObj.transform.position, moveTarget);
	}
}
