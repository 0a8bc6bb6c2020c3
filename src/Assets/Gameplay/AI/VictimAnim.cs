/*
 * Abstract base that adds victim actions to AnimController, while ActScared plays one shared clip
 * once.
 */
using UnityEngine;

public abstract class VictimAnim : AnimController {
	public abstract void Die();
	public abstract float GetLengthOfDie();
    public abstract void AnswerPhone();
	public abstract void Attack();
	public abstract float GetLengthOfAttack();

    public void ActScared() {
        animation["Victim_scared"].wrapMode = WrapMode.Once;
        animation.CrossFade("Victim_scared");
    }
}
