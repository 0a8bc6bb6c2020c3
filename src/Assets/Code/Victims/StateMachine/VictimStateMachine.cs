using UnityEngine;

/*
 * The state machine of a victim (cops included). Victim.Think asks for a state every frame:
 * - asking for the state that is already running does nothing
 * - the new state replaces the current one when the current one is interruptible,
 *   or when the new one has a higher priority
 * - a state that has failed is replaced by DoNothing, which the next state asked for replaces
 * ForceToDoNothing replaces the current state at once (its Exit is still called).
 */

public class VictimStateMachine
{
	private Victim victim;
	private IState<Victim> currentState;
	
	// one of each state, reused each time it is entered (Enter resets it)
	private AIState_DoNothing doNothing = new AIState_DoNothing();
	private AIState_Idle idle = new AIState_Idle();
	private AIState_MoveToFollowTarget moveToFollowTarget = new AIState_MoveToFollowTarget();
	private AIState_StickToFriend stickToFriend = new AIState_StickToFriend();
	private AIState_InvestigateSound investigateSound = new AIState_InvestigateSound();
	private AIState_InvestigateRoom investigateRoom = new AIState_InvestigateRoom();
	private AIState_Flee flee = new AIState_Flee();
	private AIState_AnswerCallFromGhostFace answerCallFromGhostFace = new AIState_AnswerCallFromGhostFace();
	private AIState_CopPatrol copPatrol = new AIState_CopPatrol();
	private AIState_CopChaseGF copChaseGF = new AIState_CopChaseGF();
	private AIState_CopShootAtGF copShootAtGF = new AIState_CopShootAtGF();
	
	public VictimStateMachine(Victim victim)
	{
		this.victim = victim;
		currentState = null;
	}
	
	public void Update(Victim victim)
	{
		if (currentState == null)
		{
			return;
		}
		
		if (currentState.HasFailed(victim))
		{
			SwitchTo(doNothing);
			return;
		}
		
		currentState.Update(victim);
	}
	
	public void ForceToDoNothing()
	{
		if (currentState != doNothing)
		{
			SwitchTo(doNothing);
		}
	}
	
	public void OnDrawGizmos()
	{
		if (currentState != null)
		{
			currentState.OnDrawGizmos();
		}
	}
	
	public void ChangeToState_DoNothing()
	{
		ChangeState(doNothing);
	}
	
	public void ChangeToState_Idle()
	{
		ChangeState(idle);
	}
	
	public void ChangeToState_MoveToFollowTarget()
	{
		ChangeState(moveToFollowTarget);
	}
	
	public void ChangeToState_StickToFriend()
	{
		ChangeState(stickToFriend);
	}
	
	public void ChangeToState_InvestigateSound()
	{
		ChangeState(investigateSound);
	}
	
	public void ChangeToState_TurnLightOn(IFearPointPolicy fearPolicy)
	{
		ChangeState(new AIState_TurnLightOn(fearPolicy));
	}
	
	public void ChangeToState_InvestigateRoom()
	{
		ChangeState(investigateRoom);
	}
	
	public void ChangeToState_Flee()
	{
		ChangeState(flee);
	}
	
	public void ChangeToState_AnswerCallFromGhostFace()
	{
		ChangeState(answerCallFromGhostFace);
	}
	
	public void ChangeToState_CopPatrol()
	{
		ChangeState(copPatrol);
	}
	
	public void ChangeToState_CopChaseGF()
	{
		ChangeState(copChaseGF);
	}
	
	public void ChangeToState_CopShootAtGF()
	{
		ChangeState(copShootAtGF);
	}
	
	private void ChangeState(IState<Victim> newState)
	{
		if (currentState == null)
		{
			SwitchTo(newState);
		}
		else if (newState.GetType() != currentState.GetType()
			&& (currentState.IsInterruptible(victim) || newState.GetPriority() > currentState.GetPriority()))
		{
			SwitchTo(newState);
		}
	}
	
	private void SwitchTo(IState<Victim> newState)
	{
		if (currentState != null)
		{
			currentState.Exit(victim);
		}
		
		currentState = newState;
		currentState.Enter(victim);
	}
}
