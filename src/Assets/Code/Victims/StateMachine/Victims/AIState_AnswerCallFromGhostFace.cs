/*
 * Walks the victim to a spot just in front of a phone: its assigned phone, or else the first
 * object tagged "phone". Once the follower reports arrival, a coroutine turns the victim to face
 * the phone and stops the ringing. It then plays the call animation, waits that animation's length
 * plus 5 seconds, and records the answered call in the victim's fear. The state can be interrupted
 * only after that coroutine finishes, and it fails whenever the follower reports being stuck.
 */
using UnityEngine;
using System.Collections;

public class AIState_AnswerCallFromGhostFace: IState<Victim> {
	
	private GameObject phone;
	private Vector3 moveTarget;
	private AIFollow follow;
	private bool hasStartedToUse;
	private bool isFinished;
	
	public void Enter(Victim victim)
	{
		hasStartedToUse = false;
		isFinished = false;
		follow = victim.GetComponent<AIFollow>();
		phone = victim.GetPhoneToUse() != null ? victim.GetPhoneToUse() : GameObject.FindGameObjectWithTag("phone");
		float howCloseToPhoneVictimShouldBe  = 0.4f; 
		// The target is 0.4 units along the phone's forward axis. The victim therefore stands in
		// front of the phone, and y is flattened to 0.
		moveTarget = phone.transform.position + phone.transform.TransformDirection(Vector3.forward) * howCloseToPhoneVictimShouldBe;
		moveTarget.y = 0;
		victim.MoveToTarget(moveTarget);
	}
	
	public void Update(Victim victim)
	{
		// HasReachedTarget stays true after arrival, so hasStartedToUse keeps the coroutine from
		// starting again every frame.
		if (follow.HasReachedTarget() && !hasStartedToUse)
		{
			hasStartedToUse = true;
			victim.StartCoroutine(AnswerThePhone(victim));
		}
	}
	
	IEnumerator AnswerThePhone(Victim victim)
	{
		while (victim.IsDirectlyFacingPosition(phone.transform.position) == false)
		{
			follow.RotateTowards(phone.transform.position);
			yield return 1;	
		}
		phone.GetComponentInChildren<Phone>().StopRinging();
		victim.GetAnimController().MakePhoneCall();
		yield return new WaitForSeconds(victim.GetAnimController().GetLengthOfMakePhoneCall());
		yield return new WaitForSeconds(5f);
		victim.GetAnimController().Stop();
		victim.GetFear().SetAnsweredPhoneCallFromGhostFace();
		isFinished = true;
	}
	
	public void Exit(Victim victim)
	{
		
	}
	
	public bool IsInterruptible(Victim victim)
	{
		return isFinished;
	}
	
	public bool HasFailed(Victim victim)
	{
		return victim.GetFollow().IsStuck();
	}
	
	public int GetPriority()
	{
		return 2;
	}
	
	public void OnDrawGizmos()
	{
		
	}
}
