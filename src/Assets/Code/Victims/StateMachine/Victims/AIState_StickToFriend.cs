using UnityEngine;

/*
 * A frightened victim sticks to a friend (a cop, Friends.GetFriendToBeFollowed). The following 
 * behaviours are represented by this state:
 * - the victim walks after its friend (runs when it has fallen behind), the path being updated
 *   while the friend moves
 * - when close to its friend, it stops and turns to face it
 * 
 * It outranks fleeing (a terrified victim that finds a cop stays with it), and cannot be
 * interrupted until the victim is frightened again (Think then unsticks it, and it flees) or
 * its friend dies. On exit, the victim and its friend no longer follow each other.
 */

public class AIState_StickToFriend: IState<Victim>
{
	float moveTargetUpdateFreq = 0.5f; // how often we update our target
	float secsSinceLastUpdatedMoveTarget;
	float closeEnoughToFriend = 1f; // how close to its friend the victim stops
	float fallenBehindFriend = 3f; // how far from its friend the victim starts to run
	Vector3 moveTarget;
	Victim friend;
	Victim victimObj;
	
	public void Enter(Victim victim)
	{
		victimObj = victim;
		friend = victim.GetFriends().GetFriendToBeFollowed();
		moveTarget = victim.transform.position;
		secsSinceLastUpdatedMoveTarget = moveTargetUpdateFreq;
	}
	
	public void Update(Victim victim)
	{
		// the victim may have found another friend to follow
		Victim currentFriend = victim.GetFriends().GetFriendToBeFollowed();
		if (currentFriend != friend)
		{
			StopFollowingFriend(victim);
			friend = currentFriend;
		}
		
		if (IsFriendLost(victim))
		{
			return;
		}
		
		secsSinceLastUpdatedMoveTarget += Time.deltaTime;
		
		Vector3 toFriend = friend.transform.position - victim.transform.position;
		toFriend.y = 0;
		
		if (toFriend.sqrMagnitude > closeEnoughToFriend * closeEnoughToFriend)
		{
			if (secsSinceLastUpdatedMoveTarget > moveTargetUpdateFreq)
			{
				secsSinceLastUpdatedMoveTarget = 0f;
				
				if (toFriend.sqrMagnitude > fallenBehindFriend * fallenBehindFriend)
				{
					victim.GetFollow().speed = victim.runSpeed;
				}
				else
				{
					victim.GetFollow().speed = victim.walkSpeed;
				}
				
				// a point just short of the friend, on the victim's side
				moveTarget = friend.transform.position - toFriend.normalized * (0.75f * closeEnoughToFriend);
				moveTarget.y = 0;
				victim.MoveToTarget(moveTarget);
			}
		}
		else
		{
			// close enough: stand by the friend, facing it
			if (victim.GetFollow().HasReachedTarget() == false)
			{
				victim.StopMoving();
			}
			
			if (toFriend.sqrMagnitude > 0.01f && victim.GetFollow().IsGenerallyFacingPosition(friend.transform.position) == false)
			{
				victim.GetFollow().RotateTowards(friend.transform.position);
			}
			secsSinceLastUpdatedMoveTarget = moveTargetUpdateFreq;
		}
	}
	
	public void Exit(Victim victim)
	{
		StopFollowingFriend(victim);
		victim.GetFriends().SetFriendToBeFollowed(null);
		friend = null;
	}
	
	private void StopFollowingFriend(Victim victim)
	{
		if (friend != null)
		{
			friend.GetFriends().RemoveFollowingFriend(victim);
		}
	}
	
	private bool IsFriendLost(Victim victim)
	{
		Victim currentFriend = victim.GetFriends().GetFriendToBeFollowed();
		return currentFriend == null || currentFriend.GetFear().IsDead();
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return IsFriendLost(victim);
	}
	
	public bool HasFailed(Victim victim)
	{
		return false;
	}
	
	public int GetPriority()
	{
		return 4;
	}
	
	public void OnDrawGizmos()
	{
		if (friend != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(victimObj.transform.position, friend.transform.position);
		}
	}
}
