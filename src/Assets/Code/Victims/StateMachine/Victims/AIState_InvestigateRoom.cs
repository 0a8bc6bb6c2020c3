using UnityEngine;

/*
 * The victim is in a dark room that it has not investigated: it looks for the lamp in the room
 * that is off (RoomQueries.GetLampClosestToPositionThatIsOff) and turns it on, as AIState_TurnLightOn
 * does. The room is remembered as investigated when the state is entered, so Think stops asking 
 * for it; a victim that has failed to turn on a lamp in this room does not try again.
 * 
 * It cannot be interrupted until the light is on (or the victim fails to reach the switch).
 */

public class AIState_InvestigateRoom: IState<Victim>
{
	private AIState_TurnLightOn turnLightOn = new AIState_TurnLightOn(new FearPolicy_UpdateAfterTurningOnLightDuringInvestigateRoom());
	private bool hasLampToTurnOn;
	
	public void Enter(Victim victim)
	{
		Collider room = victim.GetCurrentRoom();
		victim.GetMemory().SetLastRoomInvestigated(room);
		
		GameObject lamp = null;
		if (victim.HasFailedToTurnOnLampUnderInvestigation() == false)
		{
			lamp = RoomQueries.GetLampClosestToPositionThatIsOff(room, victim.transform.position);
		}
		
		hasLampToTurnOn = (lamp != null);
		if (hasLampToTurnOn)
		{
			victim.SetLampRequiringInvestigation(lamp);
			turnLightOn.Enter(victim);
		}
	}
	
	public void Update(Victim victim)
	{
		if (hasLampToTurnOn)
		{
			turnLightOn.Update(victim);
		}
	}
	
	public void Exit(Victim victim)
	{
		if (hasLampToTurnOn)
		{
			turnLightOn.Exit(victim);
		}
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return hasLampToTurnOn == false || turnLightOn.IsInterruptible(victim);
	}
	
	public bool HasFailed(Victim victim)
	{
		return hasLampToTurnOn && turnLightOn.HasFailed(victim);
	}
	
	public int GetPriority()
	{
		return 1;
	}
	
	public void OnDrawGizmos()
	{
		if (hasLampToTurnOn)
		{
			turnLightOn.OnDrawGizmos();
		}
	}
}
