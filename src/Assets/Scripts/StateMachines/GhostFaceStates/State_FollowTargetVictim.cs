/*
 * Chases the ghost's target victim. Enter reads the target and moves toward it, so a target must
 * already be set. Each Update picks up a changed target and sets walk or run speed from the
 * victim's state. It re-issues a move to the victim's current position every 0.2 s rather than
 * every frame, then checks whether a kill QTE can start.
 */
using UnityEngine;

public class State_FollowTargetVictim : IState<GhostFace>
{
	private float targetUpdateFreqInSecs = 0.2f;
	private float timeSinceLastUpdatedTarget;

	private float timeSinceStateEnteredInSecs = 0.0f;
	/// <summary>
	/// With a wait of zero, the QTE can trigger on the first Update that has a positive deltaTime.
	/// </summary>
	private float timeToWaitBeforeAllowingQTEToTrigger = 0.0f;

	Victim targetVictim;

	public State_FollowTargetVictim()
	{

	}

	public void Enter(GhostFace ghostFace)
	{
		targetVictim = ghostFace.GetTargetVictim();
		ghostFace.MoveToTarget(targetVictim.transform.position);
		timeSinceStateEnteredInSecs = 0.0f;
	}


	public void Update(GhostFace ghostFace)
	{
		if (targetVictim != null)
		{
			if (ghostFace.GetTargetVictim() != null && 
			    ghostFace.GetTargetVictim() != targetVictim)
			{
				// A null target on the ghost does not clear the local one, so the chase continues
				// toward the last victim.
				targetVictim = ghostFace.GetTargetVictim();
			}

			SetSpeedBasedOnTargetVictimsFear(ghostFace);

			timeSinceLastUpdatedTarget += Time.deltaTime;
			timeSinceStateEnteredInSecs += Time.deltaTime;

			// Example: at 60 fps about 13 frames pass between moves, since the timer must exceed
			// 0.2 s.
			if (timeSinceLastUpdatedTarget > targetUpdateFreqInSecs)
			{
				timeSinceLastUpdatedTarget = 0.0f;
				ghostFace.MoveToTarget(targetVictim.transform.position);
			}
			
			TriggerQTEIfCloseToVictim(ghostFace);
		}
	}

	public void SetSpeedBasedOnTargetVictimsFear(GhostFace ghostFace)
	{
		// A cop who can see the ghost makes it run no matter what that cop's fear state is.
		if (targetVictim.GetVictimType() == Victim.VictimType.Cop &&
			targetVictim.GetVision().CanSeeGhostFace())
		{
			ghostFace.GetFollow().speed = ghostFace.GetRunSpeed();
			return;
		}

		if (targetVictim.GetFear().GetFearState() == Fear.FearState.normal)
		{
			ghostFace.GetFollow().speed = ghostFace.GetWalkSpeed();	
		}
		else
		{
			ghostFace.GetFollow().speed = ghostFace.GetRunSpeed();
		}
	}

	public void TriggerQTEIfCloseToVictim(GhostFace ghostFace)
	{
		if (timeSinceStateEnteredInSecs > timeToWaitBeforeAllowingQTEToTrigger
			&& targetVictim != null
			&& ghostFace.IsCloseToTargetVictim() 
			&& ghostFace.IsPositionInFOV(targetVictim.transform.position))
		{
			if(targetVictim.GetVision().HasLOSToGhostFace())
			{
				ghostFace.ChangeState(new State_StartedQTE());
				
				if(ghostFace.GetComponent<Visibility>().Invisible)
				{
					SpecialPower_Ghost.Instance.EndPower();
				}

				GameStateManager.Instance.StartKillVictimQTE(targetVictim.GetVictimType());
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
