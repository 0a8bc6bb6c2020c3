/*
 * Tracks one victim's group ties: the victim it follows, the victims following it, and a cached
 * flag for whether an enemy shares its room. UnStickWithFear breaks every link at once and
 * frightens the others involved. The enemy flag changes only through
 * TestToSeeIfAnyEnemiesAreInCurrentRoom and RemoveEnemy, so readers see the last test's result.
 */
using UnityEngine;
using System.Collections;

public class Friends
{

	Victim theFriendToBeFollowed;
	ArrayList friendsFollowing;
	bool isThereAnEnemyInCurrentRoom;

	public Friends ()
	{
		theFriendToBeFollowed = null;		
		friendsFollowing = new ArrayList();
		
		isThereAnEnemyInCurrentRoom = false;
		
	}

    public void UnStickWithFear(){
    	
		// Non-cops dropped here get a fright while cops stay calm; followers are frightened the
		// same way and the list is then cleared so no follower stays attached.
		if (theFriendToBeFollowed != null){
			
			// Dont't startle cops
			if (theFriendToBeFollowed.GetVictimType() != Victim.VictimType.Cop) {
				
				theFriendToBeFollowed.GetFear().HasJustBeenFrightened = true;
			}
			
			theFriendToBeFollowed = null;
			
		}
		
		foreach (Victim follower in friendsFollowing){	
			
			// Dont't startle cops
			if (follower.GetVictimType() != Victim.VictimType.Cop) {
				
				follower.GetFear().HasJustBeenFrightened = true;
			}
		}
		
		friendsFollowing.Clear();
    }

	public Victim GetFriendToBeFollowed()
	{
		return theFriendToBeFollowed;
	}

	public void SetFriendToBeFollowed(Victim victim)
	{
		theFriendToBeFollowed = victim;
	}

	public void AddFollowingFriend(Victim victim)	
	{
		// don't add victim if already exists in collection
		if (false == friendsFollowing.Contains (victim)) {
			
			friendsFollowing.Add (victim);
		}
	}

	public void RemoveFollowingFriend(Victim victim)
	{
		friendsFollowing.Remove (victim);
	}

	public bool IsFollowingAFriend()
	{
		return (theFriendToBeFollowed != null);
	}

	public bool IsBeingFollowed()
	{
		// is there a victim with a slot available to follow this one
		return (friendsFollowing.Count > 0);
	}

	public int GetNumFriendsFollowing ()
	{
		return friendsFollowing.Count;
	}

	public Victim GetFirstFriendFollowing()
	{
		if (friendsFollowing.Count > 0) {
			// ArrayList holds objects, so the entry is cast back; index 0 is the earliest added
			// follower still present.
			return (Victim)friendsFollowing[0];
		}
		else
		{
			return null;
		}
	}

	public void TestToSeeIfAnyEnemiesAreInCurrentRoom(Victim victim)
	{
		// Cleared first so the flag reflects only this scan.
		this.isThereAnEnemyInCurrentRoom = false;

		var victims = RoomQueries.GetVictimsInRoom(victim.GetCurrentRoom());

		foreach (Victim other in victims) 
		{
			// The victim itself and dead victims are ignored; the lookup uses this victim's fear
			// state, so the same pair can be enemies in one state and not another.
			if (other != victim && !other.GetFear().IsDead() && FriendTable.GetAssociationBetween(victim, other) == FriendTable.FriendType.enemy) 
			{
				this.isThereAnEnemyInCurrentRoom = true;
			}
		}
	}

	public void TestToSeeIfAnyFriendsAreInCurrentRoom()
	{

	}

	public bool IsThereAnEnemyInCurrentRoom()
	{
		return isThereAnEnemyInCurrentRoom;
	}

	public void RemoveEnemy()
	{
		isThereAnEnemyInCurrentRoom = false;
	}
}
