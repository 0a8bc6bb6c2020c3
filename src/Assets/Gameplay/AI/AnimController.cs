using UnityEngine;

// Base of the characters' animation controllers: picks idle, walk or run from the speed
// the character moves at; the actions both GhostFace and the victims perform are their own.
public abstract class AnimController : MonoBehaviour {
	protected float minWalkSpeed = 0.1f;	// below this the character stands idle
	protected float minRunSpeed = 1.5f;		// from this on the character runs

	protected abstract void InitializeAnimationClips();
	protected abstract void SetAnimationBasedOnSpeed(float speed);

	protected virtual void Start() {
		InitializeAnimationClips();
	}

	public void SetSpeed(float speed) {
		SetAnimationBasedOnSpeed(speed);
	}

	// Ends whatever action is playing (a call, a switch) and goes back to standing idle.
	public void Stop() {
		animation.Stop();
		SetAnimationBasedOnSpeed(0f);
	}

	public abstract void OperateSwitch();
	public abstract float GetLengthOfOperateSwitch();
	public abstract void MakePhoneCall();
	public abstract float GetLengthOfMakePhoneCall();
}
