/*
 * Drives Ghostface's legacy Animation clips. InitializeAnimationClips sets wrap modes, speeds and
 * layers, and movement speed picks sneak, run or idle. Each action has a trigger paired with a
 * getter that reports how long the clip runs, so callers can time what follows.
 */
using UnityEngine;

public class GhostFaceAnim : AnimController {
	protected override void InitializeAnimationClips() {
        // This sets the component-wide default to Loop, and the lines below override only the
        // clips that must stop or hold their last frame.
        animation.wrapMode = WrapMode.Loop;
        animation["Ghostface_Dead"].wrapMode = WrapMode.ClampForever;

        animation["Ghostface_Dead"].speed = 2f;

        animation["Ghostface_Gets_up"].wrapMode = WrapMode.Once;
		animation["Male_Slash"].wrapMode = WrapMode.Once;
		animation["Victim_Lightswitch"].wrapMode = WrapMode.Once;
		animation["Victim_Lightswitch"].speed = 2f;

        animation["Ghostface_PickupPhone"].wrapMode = WrapMode.ClampForever;
        animation["Male_Slash"].speed = 1.5f;

        // A lower layer gets only the weight that higher layers leave over, so slash, death and
        // phone clips on the default layer override movement without stopping it.
        animation["Idle"].layer = -1;
        animation["Male_Walk"].layer = -1;
        animation["Male_Run"].layer = -1;
        animation["Male_Sneak"].layer = -1;
	}

	protected override void SetAnimationBasedOnSpeed(float speed) {
		if( speed >= minWalkSpeed && speed < minRunSpeed )
			animation.CrossFade("Male_Sneak");
		else if ( speed >= minRunSpeed) {
			// The flag is set here but never cleared in this class, so once any run happens it
			// stays true.
			Statistics.Instance.GhostFaceRuns = true;
			animation.CrossFade("Male_Run");
		}else
			animation.CrossFade("Idle");
	}

	public void Slash(){
        // A fade time of 0 switches to the slash at once instead of blending in.
        animation.CrossFade("Male_Slash", 0f);
	}

	public float SlashTime(){
		AnimationState state = animation["Male_Slash"];
		// Dividing by speed gives real seconds: at speed 1.5, a 1.5 s clip takes 1 s.
		return state.length / state.speed;
	}

    public void PlayDead() {
        animation.CrossFade("Ghostface_Dead");
    }

    public float GetLengthOfPlayDead() {
        AnimationState state = animation["Ghostface_Dead"];
        return state.length / state.speed;
    }

    public void JumpUpFromDead() {
        animation.CrossFade("Ghostface_Gets_up");
    }

    public float JumpUpFromDeadTime() {
        // This returns the raw length, which equals the playing time only while this clip keeps
        // the default speed of 1.
        return animation["Ghostface_Gets_up"].length;
    }

    public bool IsPlayingDead() {
        // Ghostface_Dead clamps forever and keeps playing on its last frame, so this stays true
        // until another clip fades it out.
        return animation.IsPlaying("Ghostface_Dead") || animation.IsPlaying("Ghostface_Gets_up");
    }

    public override void OperateSwitch(){
        animation.CrossFade("Victim_Lightswitch");
    }

    public override float GetLengthOfOperateSwitch() {
        // Halving the length matches the speed of 2 set above, the same as length / speed.
        return animation["Victim_Lightswitch"].length * 0.5f;
    }

    public override void MakePhoneCall() {
        animation.CrossFade("Ghostface_PickupPhone");
    }

    public override float GetLengthOfMakePhoneCall() {
        return animation["Ghostface_PickupPhone"].length;
    }
}
