/*
 * Animates the male victim: it sets up clip playback, maps movement speed to walk, run or idle,
 * and implements VictimAnim's actions as cross-fades with matching duration getters. Answering and
 * making a phone call share one clip, which is held on its last frame.
 */
using UnityEngine;

public class MaleVictimAnim : VictimAnim {
	protected override void InitializeAnimationClips() {
        animation.wrapMode = WrapMode.Loop;
        // ClampForever holds the last frame of the death clip, so the dead pose persists rather
        // than restarting.
        animation["Idle_Die"].wrapMode = WrapMode.ClampForever;
		animation["Victim_Lightswitch"].wrapMode = WrapMode.Once;
		animation["Victim_Lightswitch"].speed = 2f;

		animation["Fight_Ghostface"].wrapMode = WrapMode.Once;

        animation["Ghostface_PickupPhone"].wrapMode = WrapMode.ClampForever;

        animation["Idle_Die"].speed = 1.5f;


        // Layering
        animation["Idle"].layer = -1;
        animation["Male_Walk"].layer = -1;
        animation["Male_Run"].layer = -1;
	}

	protected override void SetAnimationBasedOnSpeed(float speed) {
		// A speed from minWalkSpeed up to but not including minRunSpeed walks, and one at or above
		// minRunSpeed runs. Anything lower, including a negative speed, idles.
		if( speed >= minWalkSpeed && speed < minRunSpeed )
			animation.CrossFade("Male_Walk");
		else if ( speed >= minRunSpeed)
			animation.CrossFade("Male_Run");
		else
			animation.CrossFade("Idle");
	}

	public override void Die() {
		animation.CrossFade("Idle_Die");
	}

	public override float GetLengthOfDie() {
		// Get length of Idle_Die anim
		AnimationState state = animation["Idle_Die"];
        // Adjust the time to the actual speed.
		return  state.length / state.speed;
	}

	public override void AnswerPhone(){
        animation.CrossFade("Ghostface_PickupPhone");
	}

	public override void MakePhoneCall() {
        animation.CrossFade("Ghostface_PickupPhone");
    }

    public override float GetLengthOfMakePhoneCall() {
        return animation["Ghostface_PickupPhone"].length;
    }

	public override void OperateSwitch(){
        animation.CrossFade("Victim_Lightswitch");
	}

    public override float GetLengthOfOperateSwitch() {
        // This is half the length because the clip plays at speed 2.
        return animation["Victim_Lightswitch"].length * 0.5f;
    }

	public override void Attack(){
        animation.CrossFade("Fight_Ghostface");
	}

	public override float GetLengthOfAttack(){
        // Fight_Ghostface keeps speed 1, so its raw length is its playing time.
        return animation["Fight_Ghostface"].length;
	}
}
