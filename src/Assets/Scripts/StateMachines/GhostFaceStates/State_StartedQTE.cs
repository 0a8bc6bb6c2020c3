/*
 * Holds the ghost during a kill QTE. Enter flags the current target victim as under attack, and
 * each Update turns the ghost toward that victim. State_KillVictim clears the flag later. This
 * state has priority 5, the same as State_KillVictim.
 */
using UnityEngine;

public class State_StartedQTE : IState<GhostFace>
{
	private Victim targetVictim;
	public State_StartedQTE()
	{}
	
	public void Enter(GhostFace ghostFace)
	{
		targetVictim = ghostFace.GetTargetVictim();
		if (targetVictim != null)
		{
			targetVictim.SetIsGhostFaceAttemptingToKill(true);
		}
	}
	
	public void Update(GhostFace ghostFace)
	{
		if(targetVictim != null)
		{
			ghostFace.GetFollow().RotateTowards(targetVictim.transform.position);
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
		return 5;
	}

	public void OnDrawGizmos()
	{

	}
}
