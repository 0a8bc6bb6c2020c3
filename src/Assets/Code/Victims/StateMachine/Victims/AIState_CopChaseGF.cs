using UnityEngine;

/*
 * This state represents the cops chase phase. The following behaviours are 
 *  represented by this phase:
 * - running towards last seen position of ghostface
 * 
 * The next state will either be the fire state, if we are in range of the ghostface, 
 * or the patrol phase if we have not seen ghostface in awhile. 
 */

public class AIState_CopChaseGF: IState<Victim>
{
	float moveTargetUpdateFreq = 0.5f; // how often we update our target
	Vector3 moveTarget;
	float secsSinceLastUpdatedMoveTarget;
	Victim copObj;
	AIFollow follow;
	float followSpeed;
	Visibility ghostFaceVisibility;
	GameObject ghostface;
	
	public void Enter(Victim cop)
	{
		copObj = cop;
		ghostFaceVisibility = GameObject.Find("GhostFace").GetComponent<Visibility>();
		follow = cop.GetComponent<AIFollow>();
		ghostface = GameObject.Find("GhostFace");
		// The walking speed is saved so Exit can restore it after running at runSpeed.
		followSpeed = follow.speed;
		follow.speed = cop.runSpeed;
		secsSinceLastUpdatedMoveTarget = 0f;
		moveTarget = ghostface.transform.position;
		cop.MoveToTarget(moveTarget);
	}
	
	public void Update(Victim cop)
	{
		secsSinceLastUpdatedMoveTarget += Time.deltaTime;
		UpdateMoveTarget(cop);
		
		if (((Cop)cop).IsWithinShootingRangeOfGF() && cop.GetVision().CanSeeGhostFace())
		{
			cop.GetStateMachine().ChangeToState_CopShootAtGF();
		}
	
	}
	
	private bool HasLostGhostFace(Victim cop)
	{
		if (cop.GetFollow().HasReachedTarget())
		{
            return true;
            
		}
        return false;
	}
	
	public void Exit(Victim cop)
	{
		
		// reset in any case (is a no-op if not changed)
		follow.speed = followSpeed;
	}
	
	public bool IsInterruptible(Victim cop)
	{
		// Lets other states take over only once the cop reaches the last target given.
		return HasLostGhostFace(cop);
	}
	
	public bool HasFailed(Victim cop)
	{
		return cop.GetFollow().IsStuck();
	}
	
	public int GetPriority()
	{
		return 2;
	}
	
	private void UpdateMoveTarget(Victim cop)
	{
		// At most one re-target every 0.5 s. The timer is cleared only on a re-target, so after
		// 0.5 s the check runs every frame.
		if (secsSinceLastUpdatedMoveTarget > this.moveTargetUpdateFreq)
		{
			float distFromCopToTarget = 1f;
			// Compared to a squared distance; with a threshold of 1 this still means 1 m.
			// Re-targets when the ghost face is unknown or has moved over 1 m from the current
			// target.
			if (!cop.GetVision().KnowsWhereGhostFaceIs() || (ghostface.transform.position - moveTarget).sqrMagnitude > distFromCopToTarget)
			{
				moveTarget = cop.GetVision().GetPosLastSeenGhostFace();
				cop.MoveToTarget(moveTarget);
				secsSinceLastUpdatedMoveTarget = 0f;
			}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(copObj.GetVision().GetPosLastSeenGhostFace(), 0.15f);
	}
}
