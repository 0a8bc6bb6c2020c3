/*
 * Keeps a victim running at run speed to random spots in rooms tagged "room", removing each picked
 * room from a list that Reset rebuilds. Update picks another room on a path error or when stuck,
 * and starts a new flight on arrival. Every 0.2 seconds it replans if the path passes GhostFace.
 * While a known GhostFace position blocks nearby nodes, Update idles. A path error with no rooms
 * left traps the victim.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AIState_Flee: IState<Victim>
{
	
	private Vector3 moveTarget;
	private AIFollow follow;
	private List<GameObject> rooms;
	private bool isCoroutineFinished;
	private float howLongToBeTrappedBeforeExitingState = 2f; // this is a grace period so that the victim doesn't immediately change states due to being concurrently not at the target location slightly trapped
	private bool isVictimTrapped;
	private float timeTrapped;
	private float timeSinceLastCheckedForRunningIntoGF;
	private float timeBetweenChecksForGF = 0.2f;
	private GhostFace ghostFace;
	Victim _victim;
	
	public void Enter(Victim victim)
	{
		_victim = victim;
		follow = victim.GetComponent<AIFollow>();
		ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
		follow.speed = victim.runSpeed;
		// This is set before Reset because StartCoroutine runs the blocking coroutine up to its
		// first yield at once, which clears the flag. Setting it afterwards would undo that.
		isCoroutineFinished = true;
		Reset(victim);
	}
	
	private void Reset(Victim victim)
	{
		victim.GetFollow().Stop();
		rooms = new List<GameObject>(GameObject.FindGameObjectsWithTag("room"));
		SelectATargetAndMoveToIt(victim);
		isVictimTrapped = false;
		timeTrapped = 0f;
		timeSinceLastCheckedForRunningIntoGF = 0f;
	}
	
	public void Update(Victim victim)
	{
		if (isCoroutineFinished == true && isVictimTrapped == false) // want to wait until the deactivation of the affect zone is complete
		{
			if (victim.IsPathError())
			{
				// Each retry removes one room, so repeated path errors use up the list. With no
				// rooms left, the victim counts as trapped.
				if (rooms.Count == 0)
				{
					isVictimTrapped = true;
				}
				else
				{
					SelectATargetAndMoveToIt(victim);
				}
			}
			else if (victim.GetFollow().IsStuck() && rooms.Count > 0)
			{
				SelectATargetAndMoveToIt(victim);
			}
			
			// Arrival does not end fleeing: Reset rebuilds the room list and sends the victim to a
			// fresh target.
			if (follow.HasReachedTarget())
			{
				Reset(victim);
			}
			
			ReplanIfGFBlockingOurWay(victim);
		}
		else if (isVictimTrapped == true)
		{
			timeTrapped += Time.deltaTime;
		}
	}
	
	private void ReplanIfGFBlockingOurWay(Victim victim)
	{
		timeSinceLastCheckedForRunningIntoGF += Time.deltaTime;
		
		if (timeSinceLastCheckedForRunningIntoGF > this.timeBetweenChecksForGF)
		{
			timeSinceLastCheckedForRunningIntoGF = 0f;
			RePlanIfGhostFaceBlocksPath(victim);
		}
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	private bool IsIntimidatedByGhostFace(Victim victim)
	{
		if (victim.GetFear().GetFearState() == Fear.FearState.terrified)
		{
			return true;	
		}
		return false;
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return follow.HasReachedTarget() && (victim.IsPathError() == false) && (IsIntimidatedByGhostFace(victim) == false);
	}
	
	public bool HasFailed(Victim victim)
	{
		// timeTrapped only grows in the trapped branch of Update. This turns true once the victim
		// has been trapped for more than 2 seconds, e.g. at 2.01 s.
		return isVictimTrapped && timeTrapped > howLongToBeTrappedBeforeExitingState;
	}
	
	public int GetPriority()
	{
		return 3;
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawCube(CalculateFuturePos(_victim),new Vector3(0.15f, 0.15f, 0.15f));
	}
	
	private Vector3 CalculateFuturePos(Victim victim)
	{
		// lets assume that a victim can't travel more than half a meter
		if (victim.GetFollow().GetCurrentSpeed() > 0.2f)
		{
			// A victim moving faster than 0.2 is projected 0.5 units along its facing direction,
			// and a slower one stays at its position.
			return victim.transform.position + victim.transform.TransformDirection(Vector3.forward) * 0.5f;
		}
		else
		{
			return victim.transform.position;
		}
	}
	
	private bool RePlanIfGhostFaceBlocksPath(Victim victim)
	{
		if (victim.GetVision().KnowsWhereGhostFaceIs())
		{
			// DoAnyFutureWaypointsGoNearPosition steps by 2, so a look-ahead of 30 checks 15
			// waypoints: the current one, then every second one after it.
			int numWaypointsToLookAhead = 30;
			
			// smoothed paths have few waypoints, so the path segments are checked instead
			if (AIFollow.useMatsPathSmoothing)
			{
				if (victim.GetFollow().DoesFuturePathPassNearGhostFace())
				{
					Reset(victim);
					return true;
				}
			}
			else if (victim.GetFollow().DoAnyFutureWaypointsGoNearPosition(ghostFace.transform.position, numWaypointsToLookAhead))
			{
				Reset(victim);
				return true;
			}
		}
		return false;
	}
	
	private bool RePlanIfMovingTowardGhostFace(Victim victim)
	{
		if (victim.GetVision().KnowsWhereGhostFaceIs())
		{
			float gfToVictimDist = (ghostFace.transform.position - victim.transform.position).sqrMagnitude;
			Vector3 victimFuturePos = CalculateFuturePos(victim);
			float gfToFuturePosDist = (ghostFace.transform.position - victimFuturePos).sqrMagnitude;
			
			if (gfToFuturePosDist < gfToVictimDist)
			{
				Reset(victim);
				return true;
			}
		}
		return false;
	}
	
	
	private void SelectATargetAndMoveToIt(Victim victim)
	{
		moveTarget = GetRandomPositionInRandomRoom();
		if (victim.GetVision().KnowsWhereGhostFaceIs())
		{
			victim.StartCoroutine(TemporarilyBlockoutNavGraphNodesNearGhostFace(victim));
		}
		victim.MoveToTarget(moveTarget);
	}
	
	public Vector3 GetRandomPositionInRandomRoom()
	{
		// The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
		// Count-1. Removing the room keeps later retries from picking it again.
		int indexRoom = UnityEngine.Random.Range(0, rooms.Count);		
		Vector3 pos = RoomQueries.GetRandomPositionInRoom(rooms[indexRoom].GetComponent<Collider>());
		rooms.Remove(rooms[indexRoom]);
		return pos;
   	}
	
	IEnumerator TemporarilyBlockoutNavGraphNodesNearGhostFace(Victim victim)
	{
		isCoroutineFinished = false;
		AstarPath astar = (AstarPath)UnityEngine.Object.FindObjectOfType(typeof(AstarPath));
		
		Bounds bounds = ghostFace.collider.bounds;
		// Expand adds 1.5 to the box's size on each axis, which is 0.75 on each side.
		bounds.Expand(1.5f); // enlarge the bounds to make sure that the NPCs do not get too close to the GF
		astar.SetNodes(false, bounds, false);
		// The nodes are blocked when the path request that follows StartCoroutine is made, then
		// reopened after a brief wait. The extra 0.5 s keeps Update from retrying or replanning in
		// the meantime.
		yield return new WaitForSeconds(0.005f);
		astar.SetNodes(true, bounds, true);
		yield return new WaitForSeconds(0.5f);
		isCoroutineFinished = true;
	}
}
