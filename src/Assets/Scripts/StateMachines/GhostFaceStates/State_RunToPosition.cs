/*
 * Sends the ghost to the touch target at run speed. Enter saves the follower's previous speed and
 * Exit restores it, so Enter must come before Exit on the same instance. OnDrawGizmos draws a red
 * cube at the follower's waypoint four ahead, and it needs Enter to have set ghostFace first.
 */
using UnityEngine;

public class State_RunToPosition : IState<GhostFace>
{
	private GhostFace ghostFace;
	private AIFollow follow;
	private float followSpeed;

	public State_RunToPosition()
	{
		
	}
	
	public void Enter(GhostFace ghostFace)
	{
		this.ghostFace = ghostFace;
		follow = ghostFace.GetComponent<AIFollow>();
		followSpeed = follow.speed;

		follow.speed = ghostFace.GetRunSpeed();
		ghostFace.MoveToTouchTarget();
	}
	
	public void Update(GhostFace ghostFace)
	{

	}
	
	public void Exit(GhostFace ghostFace)
	{
		follow.speed = followSpeed;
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
		Vector3 pos = ghostFace.GetComponent<AIFollow>().GetFutureWaypoint(4);

		Gizmos.color = Color.red;
		Gizmos.DrawCube(pos, new Vector3(0.15f, 0.15f, 0.15f));
	}
}
