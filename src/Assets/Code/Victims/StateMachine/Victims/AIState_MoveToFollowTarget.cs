using UnityEngine;

/*
 * Debug state: the victim walks to its test move target (Victim.testMoveTarget), 
 * and follows it when the target is moved. Think asks for this state as long as the
 * victim has a test move target, so any other state may replace it.
 */

public class AIState_MoveToFollowTarget: IState<Victim>
{
	float distTargetMayMoveBeforeReplanning = 0.5f;
	Vector3 moveTarget;
	Victim victimObj;
	
	public void Enter(Victim victim)
	{
		victimObj = victim;
		victim.GetFollow().speed = victim.walkSpeed;
		moveTarget = victim.transform.position;
		
		if (victim.testMoveTarget != null)
		{
			MoveToTestTarget(victim);
		}
	}
	
	public void Update(Victim victim)
	{
		if (victim.testMoveTarget == null)
		{
			return;
		}
		
		Vector3 target = victim.testMoveTarget.position;
		target.y = 0;
		
		if ((target - moveTarget).sqrMagnitude > distTargetMayMoveBeforeReplanning * distTargetMayMoveBeforeReplanning
			|| (victim.GetFollow().HasReachedTarget() == false && victim.GetFollow().IsStuck()))
		{
			MoveToTestTarget(victim);
		}
	}
	
	private void MoveToTestTarget(Victim victim)
	{
		moveTarget = victim.testMoveTarget.position;
		moveTarget.y = 0;
		victim.MoveToTarget(moveTarget);
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return true;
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
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(moveTarget, 0.2f);
		Gizmos.DrawLine(victimObj.transform.position, moveTarget);
	}
}
