using UnityEngine;

/*
 * The victim turns a lamp back on. The following behaviours are represented by this state:
 * - the victim walks to the switch of the lamp requiring investigation (Victim.GetLampRequiringInvestigation)
 * - it turns to face the switch and operates it (for the length of the switch animation)
 * - it flips the switch, unless someone else has turned the lamp on meanwhile, remembers turning the
 *   light on in its room, and the fear policy given to the state is applied to it
 * 
 * It cannot be interrupted until the light is on, or until the victim fails to reach the switch
 * (the victim then remembers that it has failed to turn on the lamp under investigation).
 */

public class AIState_TurnLightOn: IState<Victim>
{
	private IFearPointPolicy fearPolicy;
	private Switch lampSwitch;
	private Vector3 moveTarget;
	private float howCloseToSwitchVictimShouldBe = 0.4f;
	private float switchReach = 0.6f; // how close (along the floor) to the switch the victim can operate it
	private float maxTimeToTurnToSwitch = 1.5f;
	private float timeTurningToSwitch;
	private bool isOperatingSwitch;
	private float timeOperatingSwitch;
	private bool isFinished;
	private bool hasFailed;
	
	public AIState_TurnLightOn(IFearPointPolicy fearPolicy)
	{
		this.fearPolicy = fearPolicy;
	}
	
	public void Enter(Victim victim)
	{
		isOperatingSwitch = false;
		timeOperatingSwitch = 0f;
		timeTurningToSwitch = 0f;
		isFinished = false;
		hasFailed = false;
		lampSwitch = null;
		
		GameObject lamp = victim.GetLampRequiringInvestigation();
		if (lamp != null)
		{
			lampSwitch = lamp.GetComponentInChildren<Switch>();
		}
		
		// nothing to do if there is no switch or the light is already on
		if (lampSwitch == null || lampSwitch.IsOn())
		{
			isFinished = true;
			return;
		}
		
		victim.GetFollow().speed = victim.walkSpeed;
		moveTarget = lampSwitch.transform.position + lampSwitch.transform.TransformDirection(Vector3.forward) * howCloseToSwitchVictimShouldBe;
		moveTarget.y = 0;
		victim.MoveToTarget(moveTarget);
	}
	
	public void Update(Victim victim)
	{
		if (isFinished || hasFailed)
		{
			return;
		}
		
		if (isOperatingSwitch)
		{
			timeOperatingSwitch += Time.deltaTime;
			
			if (timeOperatingSwitch >= victim.GetAnimController().GetLengthOfOperateSwitch())
			{
				TurnLightOn(victim);
			}
		}
		else if (IsWithinReachOfSwitch(victim) || (victim.GetFollow().HasReachedTarget() && victim.IsPathError() == false))
		{
			if (victim.GetFollow().HasReachedTarget() == false)
			{
				victim.StopMoving();
			}
			
			timeTurningToSwitch += Time.deltaTime;
			
			if (victim.IsDirectlyFacingPosition(lampSwitch.transform.position) || timeTurningToSwitch > maxTimeToTurnToSwitch)
			{
				isOperatingSwitch = true;
				victim.GetAnimController().OperateSwitch();
			}
			else
			{
				victim.GetFollow().RotateTowards(lampSwitch.transform.position);
			}
		}
		else if (victim.IsPathError() || victim.GetFollow().IsStuck())
		{
			hasFailed = true;
			victim.SetHasFailedToTurnOnLampUnderInvestigation(true);
		}
	}
	
	private void TurnLightOn(Victim victim)
	{
		// someone else may have turned the light on meanwhile
		if (lampSwitch.IsOff())
		{
			lampSwitch.ToggleOnOff(victim.gameObject);
			victim.GetMemory().RememberTurningLightOnInRoom(victim.GetCurrentRoom());
			fearPolicy.Apply(victim);
		}
		
		victim.GetAnimController().Stop();
		isFinished = true;
	}
	
	private bool IsWithinReachOfSwitch(Victim victim)
	{
		Vector3 toSwitch = lampSwitch.transform.position - victim.transform.position;
		toSwitch.y = 0;
		return toSwitch.sqrMagnitude < switchReach * switchReach;
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return isFinished || hasFailed;
	}
	
	public bool HasFailed(Victim victim)
	{
		return hasFailed;
	}
	
	public int GetPriority()
	{
		return 1;
	}
	
	public void OnDrawGizmos()
	{
		if (lampSwitch != null)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(moveTarget, 0.15f);
			Gizmos.DrawLine(moveTarget, lampSwitch.transform.position);
		}
	}
}
