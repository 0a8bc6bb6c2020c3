using UnityEngine;

/*
 * The victim stands still and does nothing. This is the state:
 * - a victim starts in (it is entered in Victim.Awake, before the victim's components are fetched,
 *   so Enter uses none of them)
 * - a victim is put in while ghostface attempts to kill it, once it is dead, and while its AI is stopped
 * - that replaces a state that has failed
 * It outranks every other state, and cannot be interrupted while ghostface is attempting 
 * to kill the victim or once the victim is dead.
 */

public class AIState_DoNothing: IState<Victim>
{
	public void Enter(Victim victim)
	{
		// nothing to set up: the victim is stopped in Update, once its components are there
	}
	
	public void Update(Victim victim)
	{
		// keep the victim where it is: stop any path it is still following
		AIFollow follow = victim.GetFollow();
		if (follow != null && follow.HasReachedTarget() == false && follow.GetNumWaypointsRemaining() > 0)
		{
			victim.StopMoving();
		}
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	public bool IsInterruptible(Victim victim)
	{
		if (victim.IsGhostFaceAttemptingToKill() || (victim.GetFear() != null && victim.GetFear().IsDead()))
		{
			return false;
		}
		return true;
	}
	
	public bool HasFailed(Victim victim)
	{
		return false;
	}
	
	public int GetPriority()
	{
		return 10;
	}
	
	public void OnDrawGizmos()
	{
		
	}
}
