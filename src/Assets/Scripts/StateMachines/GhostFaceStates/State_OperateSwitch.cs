/*
 * Walks the ghost to a given switch and toggles it once on arrival. It then checks all lamps for
 * the all-off achievement, adds one to the light count progress toward the hundred-lights
 * achievement, and switches to State_DoNothing. hasUsedSwitch stops a second toggle.
 */
using UnityEngine;

public class State_OperateSwitch : IState<GhostFace>
{
	private Switch swtch;
	private bool hasUsedSwitch;
	private CapsuleCollider collider;

	public State_OperateSwitch(Switch s)
	{
		swtch = s;
	}
	
	public void Enter(GhostFace ghostFace)
	{
		// Enter must run before Update, because the reach check reads this collider.
		collider = ghostFace.GetComponent<CapsuleCollider>();
		ghostFace.MoveToTouchTarget();
		hasUsedSwitch = false;
	}
	
	public void Update(GhostFace ghostFace)
	{
		if (!hasUsedSwitch && IsAtSwitchLocation(ghostFace))
		{
			ghostFace.GetFollow().Stop();
			swtch.ToggleOnOff(ghostFace.transform.gameObject);

			bool achieved = true;
			// The achievement unlocks only if every LampState found is off, which also holds when
			// none are found.
			Object[] results = GameObject.FindObjectsOfType(typeof(LampState));

			foreach (LampState lamp in results) {

				if (lamp.IsOn) {

					achieved = false;
					break;
				}
				
			}
			
			if (achieved) {
			
				Statistics.Instance.UnlockAchievement(Achievements.all_lights_off);
			}

			Statistics.Instance.IncreaseCountProgress("light_count", 1, 100, Achievements.hundred_lights);


			hasUsedSwitch = true;

			ghostFace.ChangeState(new State_DoNothing());
		}
	}

	private bool IsAtSwitchLocation(GhostFace ghostFace)
	{
		Vector3 toSwitch = swtch.transform.position - ghostFace.transform.position;
		// Height is ignored, so only horizontal distance counts.
		toSwitch.y = 0.0f;

		// Example: a capsule radius of 0.5 gives a reach of 0.6, compared as squared distance
		// against 0.36.
		float switchReachRadius = collider.radius * 1.2f;
		return toSwitch.sqrMagnitude < switchReachRadius * switchReachRadius;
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
