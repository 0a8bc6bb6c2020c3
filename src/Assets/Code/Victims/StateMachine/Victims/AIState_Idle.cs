using UnityEngine;

/*
 * The default state of a victim. The following behaviours are represented by this state:
 * - the victim stands where it is for a random amount of time
 * - when that amount of time has passed (or it is stuck on the way), it walks to a random 
 *   position in another room (corridors are passed through, not picked)
 * - when it arrives there, it stands for a random amount of time again, and so on
 * 
 * Any other state can replace this one.
 */

public class AIState_Idle: IState<Victim>
{
	// how long to stand at each location before moving on
	float timeSpentIdling = 0f;
	float timeToIdle;
	float minIdleTime = 3f; // the idle time is just a random value between these two
	float maxIdleTime = 7f;
	float quickTickoverTime = 2f;
	
	Vector3 moveTarget;
	Victim victimObj;
	
	public void Enter(Victim victim)
	{
		victimObj = victim;
		victim.GetFollow().speed = victim.walkSpeed;
		timeSpentIdling = 0f;
		timeToIdle = UnityEngine.Random.Range(minIdleTime, maxIdleTime);
		moveTarget = victim.transform.position;
	}
	
	public void Update(Victim victim)
	{
		if (IsStanding(victim))
		{
			timeSpentIdling += Time.deltaTime;
		}
		
		if (IsTimeToMoveToAnotherRoom(victim))
		{
			MoveToAnotherRoom(victim);
		}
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
		return 0;
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawLine(victimObj.transform.position, moveTarget);
	}
	
	// the victim has arrived, or has no path to follow (e.g. just spawned)
	private bool IsStanding(Victim victim)
	{
		return victim.GetFollow().HasReachedTarget() || victim.GetFollow().GetNumWaypointsRemaining() == 0;
	}
	
	private bool IsTimeToMoveToAnotherRoom(Victim victim)
	{
		// if the victim is stuck on its way, 
		// or fast idle tickover is enabled and the time spent idling has exceeded a short threshold,
		// or the time spent idling has exceeded the idle time, then look for another room
		if (IsStanding(victim) == false && victim.GetFollow().IsStuck())
		{
			return true;
		}
		
		if (victim.isFastIdleTickoverEnabled == true && timeSpentIdling > quickTickoverTime)
		{
			return true;
		}
		
		return timeSpentIdling > timeToIdle;
	}
	
	private void MoveToAnotherRoom(Victim victim)
	{
		timeSpentIdling = 0f;
		timeToIdle = UnityEngine.Random.Range(minIdleTime, maxIdleTime);
		
		moveTarget = RoomQueries.GetRandomPositionInRandomOtherRoomExcludingCorridors(victim.GetCurrentRoom());
		victim.MoveToTarget(moveTarget);
	}
}
