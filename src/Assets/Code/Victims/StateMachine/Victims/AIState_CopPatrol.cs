using UnityEngine;

/*
 * This state represents the cops patrol phase. The following behaviours are 
 *  represented by this phase:
 * - cop randomly selects from one of the set of NNE room points (i.e. points in the NavGraph's NNE that are inside a room)
 * - when cop arrives at the room, the cop waits for a random amount of time in the room
 * - when that amount of elapsed time has passes, then the cop goes to another room
 * 
 * The next states will either be the chase state if the victim sees ghostface or the fire state if
 *  he has already seen him before. 
 */

public class AIState_CopPatrol: IState<Victim>
{
	// how long to spend at each each new location research before moving on
	float timeSpentIdling = 0f;	
	float minIdleTime = 3f; // the idle time is just a random value between these two
	float maxIdleTime = 7f;
	
	Vector3 moveTarget;
	Victim copObj;
	
	public void Enter(Victim cop)
	{
		copObj = cop;
		
		timeSpentIdling = UnityEngine.Random.Range(minIdleTime, maxIdleTime);
		
		MoveToAnotherRoom(cop);
		
	}
	
	/// <summary>
	/// The idle timer runs only after arrival. The cop moves on after more than maxIdleTime (7 s),
	/// after 2 s with fast idle tickover, or at once when stuck.
	/// </summary>
	public void Update(Victim cop)
	{
		if (cop.GetFollow().HasReachedTarget())
		{
			timeSpentIdling += Time.deltaTime;
		}
		
		if (IsTimeToMoveToAnotherRoom(cop))
		{
			timeSpentIdling = 0f;
			MoveToAnotherRoom(cop);
		}
	}
	
	public void Exit(Victim cop)
	{
		
	}
	
	public bool IsInterruptible(Victim cop)
	{
		return true;
	}
	
	public bool HasFailed(Victim cop)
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
	
	private bool IsTimeToMoveToAnotherRoom(Victim cop)
	{
		// if the victim is stuck or, 
		// if fast idle tickover is enabled and the time spent idling has exceeded a short threshold,
		// or the time spent idling has exceeded the maximum idle time, then look for another room
		
		float quickTickoverTime = 2f;
		
		// Stuck is checked whether or not the cop has arrived, so a blocked route also triggers a
		// new room.
		if ((cop.GetFollow().IsStuck()) || 
			((cop.isFastIdleTickoverEnabled == true) && (timeSpentIdling > quickTickoverTime))) 
		{
			return true;
		}
		else 
		{
			if (timeSpentIdling > maxIdleTime)
			{
				return true;
			}
		}
		return false;
	}
	
	private void MoveToAnotherRoom(Victim cop)
	{
		// Every new room starts the idle count from zero.
		timeSpentIdling = 0;
		moveTarget = RoomQueries.GetRandomPositionInRandomOtherRoom(cop.GetCurrentRoom());
		cop.MoveToTarget(moveTarget);
	}
}
