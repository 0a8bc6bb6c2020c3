/*
 * An idle ghost state with no behaviour. States such as State_OperateSwitch and State_KillVictim
 * switch to it to end their work; it is interruptible and has priority 0.
 */
using UnityEngine;

public class State_DoNothing : IState<GhostFace>
{
	public State_DoNothing()
	{
		
	}
	
	public void Enter(GhostFace ghostFace)
	{

	}
	
	public void Update(GhostFace ghostFace)
	{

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
