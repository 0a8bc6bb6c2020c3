/*
 * Steers the ghost toward the world point under a held finger. It chooses stop, walk or run from
 * how far the finger is from the ghost on screen, and picks a target victim by raycasting from the
 * ghost toward that point. Enter stops any current follow and builds the touch raycast mask.
 * Update does nothing while user control is disabled, only raycasts the touch when the input is
 * not a screen drag, and checks for a kill QTE only after the miss penalty time has passed. Exit
 * force-stops the follower and restores walk speed.
 */
using UnityEngine;

public class State_BeingDraggedByPlayer : IState<GhostFace>
{
	private RaycastHit touchPoint;
	private LayerMask mask;

	private Victim targetVictim;
	private Vector3[] path;

	// percentage of screen width and height
	float walkThresholdPercentage = 0.05f;
	float runThresholdPercentage = 0.3f;
	/// <summary>
	/// The margin is in screen pixels. It is added while the finger moves away from the ghost and
	/// subtracted while it moves closer, so the speed band does not flicker at a threshold.
	/// </summary>
	float thresholdMargin = 20.0f;

	private Vector3 prevTouchDelta = Vector3.zero;
	
	public State_BeingDraggedByPlayer() 
	{
		// One-entry path reused every frame, so the follower always gets a single waypoint
		// straight to the touch point.
		path = new Vector3[1];
	}

	public void Enter(GhostFace ghostFace)
	{
		ghostFace.GetFollow().Stop();

		// get mask settings for possible player target pos
		mask = 0;
		mask |= 1 << LayerMask.NameToLayer("floor");
		mask |= 1 << LayerMask.NameToLayer("victims");
		mask |= 1 << LayerMask.NameToLayer("ground");
	}

	public void Update(GhostFace ghostFace)
	{
		if (!ghostFace.IsUserControlDisabled())
		{
			if (!InputManager.isScreenDrag())
			{
				Ray ray = Camera.main.ScreenPointToRay(InputManager.getTouchLocation());
				if (Physics.Raycast(ray, out touchPoint, 1000.0f, mask))
				{
					UpdateDragAndHoldNoPathfinding(ghostFace);
				}
			}

			// After a missed kill attempt, no new QTE can start until the time since that miss
			// exceeds the penalty constant.
			if (ghostFace.GetTimeSinceLastFailedKillAttempt() > Constants.GhostFaceFreezePenaltyWhenQTEMiss)
			{
				TriggerQTEIfCloseToTargetVictim(ghostFace);
			}
		}
	}

	private void UpdateDragAndHoldNoPathfinding(GhostFace ghostFace)
	{
		UpdateTargetVictim(ghostFace);

		// Touches on objects tagged "ground" still steer the ghost and pick a target, but do not
		// move the move ring marker.
		if(touchPoint.collider.gameObject.tag != "ground")
		{
			ghostFace.GetMoveRing().setMoveTargetPosition(touchPoint.point);
		}

		// calc direction finger vs ghostfase
		Vector3 gfp = Camera.main.WorldToScreenPoint(ghostFace.transform.position); gfp.z = 0.0f;
		Vector3 il  = InputManager.getTouchLocation(); il.z = 0.0f;
		Vector3 d = il - gfp;

		// Squared lengths are compared, which avoids a square root and gives the same ordering.
		bool increasing = d.sqrMagnitude > prevTouchDelta.sqrMagnitude;
		float marg = increasing ? thresholdMargin : -thresholdMargin;

		prevTouchDelta = d;

		// The thresholds are fractions of half the screen; e.g. on a 1000 px wide screen walk
		// starts at 25 px and run at 150 px. While the finger moves away the margin makes these 45
		// and 170, so dx 40 stops, dx 100 walks and dx 200 runs.
		float th = walkThresholdPercentage * Screen.width / 2;
		float tv = walkThresholdPercentage * Screen.height / 2;

		float rh = runThresholdPercentage * Screen.width / 2;
		float rv = runThresholdPercentage * Screen.height / 2;

		// The stop zone is a box: both axes must be inside the walk threshold.
		if (Mathf.Abs(d.x) < th + marg
			&& Mathf.Abs(d.y) < tv + marg)
		{
			ghostFace.GetFollow().speed = 0.0f;
		}
		else if ((Mathf.Abs(d.x) > th + marg || Mathf.Abs(d.y) > tv + marg)
			  && Mathf.Abs(d.x) < rh + marg
			  && Mathf.Abs(d.y) < rv + marg)
		{
			ghostFace.GetFollow().speed = ghostFace.GetWalkSpeed();
		}
		else
		{
			ghostFace.GetFollow().speed = ghostFace.GetRunSpeed();
		}

		// follow all the way to the spot
		path[0] = touchPoint.point;
		
		ghostFace.GetFollow().PathComplete(path);
	}

	private void UpdateTargetVictim(GhostFace ghostFace)
	{
		UpdateTargetVictimBasedOnLOSToTouchPoint(ghostFace);
	}

	private void UpdateTargetVictimBasedOnLOSToTouchPoint(GhostFace ghostFace)
	{
		LayerMask mask = 0;
		mask |= 1 << LayerMask.NameToLayer("victims");

		Vector3 touchPos = touchPoint.point;
		// The aim point is lifted to height 0.5, so the ray runs from the ghost toward that height
		// rather than toward the floor hit.
		touchPos.y = 0.5f;
		Vector3 dir = touchPos - ghostFace.transform.position;
		RaycastHit raycastHit;

		if(Physics.Raycast(ghostFace.transform.position, dir, out raycastHit, 100.0f, mask))
		{
			if(raycastHit.collider.gameObject.tag == "victim")
			{
				Victim v = raycastHit.collider.gameObject.GetComponent<Victim>();

				if(!v.GetFear().IsDead())
				{
					ghostFace.SetTargetVictim(v);
				}
			}
			// Colliders tagged "victim tap" are children of the victim, so the Victim component is
			// read from the parent.
			if(raycastHit.collider.gameObject.tag == "victim tap")
			{
				Victim v = raycastHit.collider.gameObject.transform.parent.GetComponent<Victim>();

				if(!v.GetFear().IsDead())
				{
					ghostFace.SetTargetVictim(v);
				}
			}
		}
	}

	private void TriggerQTEIfCloseToTargetVictim(GhostFace ghostFace)
	{
		if (ghostFace.GetTargetVictim() != null) 
		{
			if(!ghostFace.GetTargetVictim().GetFear().IsDead())
			{
				if (ghostFace.IsCloseToTargetVictim() 
				    && ghostFace.IsPositionInFOV(ghostFace.GetTargetVictim().transform.position))
				{
					if(ghostFace.GetTargetVictim().GetVision().HasLOSToGhostFace())
					{
						// The state changes before the invisibility power ends and before the QTE
						// starts.
						ghostFace.ChangeState(new State_StartedQTE());

						if(ghostFace.GetComponent<Visibility>().Invisible)
						{
							SpecialPower_Ghost.Instance.EndPower();
						}

						if(GameStateManager.Instance != null)
						{
							GameStateManager.Instance.StartKillVictimQTE(ghostFace.GetTargetVictim().GetVictimType());
						}
					}
				}
			}
		}
	}

	public void Exit(GhostFace ghostFace)
	{
		ghostFace.GetFollow().ForceStop();
		ghostFace.GetFollow().speed = ghostFace.GetWalkSpeed();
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
		return 4;
	}

	public void OnDrawGizmos()
	{

	}
}
