/*
 * Moves the ghost to the touch target on entry. Each frame it checks the target victim and starts
 * the kill QTE once that victim is close, inside the ghost's field of view and has line of sight
 * to the ghost. At that point it also switches to State_StartedQTE and ends the invisibility power
 * if it is active.
 */
using UnityEngine;

public class State_ChaseVictim : IState<GhostFace>
{
	public State_ChaseVictim()
	{

	}

	public void Enter(GhostFace ghostFace)
	{
		ghostFace.MoveToTouchTarget();
	}

	public void Update(GhostFace ghostFace)
	{
		if (ghostFace.GetTargetVictim() != null 
		    && ghostFace.IsCloseToTargetVictim() 
		    && ghostFace.IsPositionInFOV(ghostFace.GetTargetVictim().transform.position))
		{
			if(ghostFace.GetTargetVictim().GetVision().HasLOSToGhostFace())
			{
				ghostFace.ChangeState(new State_StartedQTE());

				if(ghostFace.GetComponent<Visibility>().Invisible)
				{
					SpecialPower_Ghost.Instance.EndPower();
				}

				GameStateManager.Instance.StartKillVictimQTE(ghostFace.GetTargetVictim().GetVictimType());
			}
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
