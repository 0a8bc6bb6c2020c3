/*
 * Walks the ghost to the touch target. Whenever the ghost's target position changes while this
 * state is active, it issues a new move, so repeated taps redirect the ghost without re-entering
 * the state. Speed is set to walk on entry.
 */
using UnityEngine;

public class State_MoveToPosition : IState<GhostFace>
{
	private Vector3 targetPos;

	public State_MoveToPosition()
	{
		
	}
	
	public void Enter(GhostFace ghostFace)
	{
		ghostFace.MoveToTouchTarget();
		targetPos = ghostFace.GetTargetPos();
		ghostFace.GetFollow().speed = ghostFace.GetWalkSpeed();
	}
	
	public void Update(GhostFace ghostFace)
	{
		if (ghostFace.GetTargetPos() != targetPos)
		{
			ghostFace.MoveToTouchTarget();
			targetPos = ghostFace.GetTargetPos();
		}
	}
	
	public void Exit(GhostFace ghostFace)
	{
		
	}

	public bool IsInterruptible(GhostFace ghostFace)
	{
		return true;
	}

	public bool HasFailed(GhostFace ghostFac)
	{
		return false;
	}

	public int GetPriority()
	{
		return 0;
	}

	public void OnDrawGizmos()
	{

	}
}
