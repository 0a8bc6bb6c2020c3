/*
 * Carries out a kill on the target victim through a coroutine that Enter starts on the ghost;
 * Update and Exit do nothing. The coroutine marks the victim dead and turns the ghost toward it
 * for at most one second. It then slashes with user control disabled for half the slash animation
 * time, plays the sound and death animation, updates the kill count and score, and clears the
 * target. Finally it switches to State_DoNothing and ends the camera zoom after the die animation
 * length. The coroutine belongs to the ghost's MonoBehaviour, so it keeps running after the state
 * change.
 */
using UnityEngine;
using System.Collections;

public class State_KillVictim : IState<GhostFace>
{
	private SoundFile knifeSound;
	private CameraBehaviour camBehavior;
	private Victim targetVictim;

	public State_KillVictim()
	{

	}

	public void Enter(GhostFace ghostFace)
	{
		// A dead ghost starts neither the zoom nor the coroutine.
		if (ghostFace.IsDead())
		{
			return;
		}

		camBehavior = Camera.main.GetComponent<CameraBehaviour>();
		if (camBehavior != null)
		{
			camBehavior.StartZoom();
		}

		// The sound is created once per state instance and reused on later entries.
		if(knifeSound == null)
		{
			knifeSound = new SoundFile("Audio/Knife_slash_ sound_03", ghostFace.gameObject, false);
		}

		targetVictim = ghostFace.GetTargetVictim();
		ghostFace.StartCoroutine(SlashTargetVictim(ghostFace));
	}

	public void Update(GhostFace ghostFace)
	{
	}

	public void Exit(GhostFace ghostFace)
	{
	}

	public IEnumerator SlashTargetVictim(GhostFace ghostFace)
	{
		// Marked dead first, so checks elsewhere that skip dead victims ignore this one during the
		// animation.
		targetVictim.SetDead();	

		float timeOut = 0.0f;
		while(!ghostFace.IsDirectlyFacingPosition(targetVictim.transform.position))
		{
			// Make sure the ghostface follow component is aware we're directly facing the victim
			ghostFace.GetFollow().RotateTowards(targetVictim.transform.position);

			timeOut += Time.deltaTime;
			// Caps the turn at one second even if the ghost never faces the victim exactly.
			if (timeOut > 1.0f)
			{
				break;
			}

			// Yielding 0 waits one frame before the next rotation step.
			yield return 0;
		}

		ghostFace.SetIsUserControlDisabled(true);
		ghostFace.StopMoving();
		ghostFace.GetAnimController().Slash();

		yield return new WaitForSeconds(ghostFace.GetAnimController().SlashTime() * 0.5f);

		ghostFace.SetIsUserControlDisabled(false);

		knifeSound.Play();
		targetVictim.PlayDeathAnim();

		ghostFace.StopMoving();

		if (targetVictim != null
			&& GameStateManager.Instance != null)
		{
			targetVictim.SetIsGhostFaceAttemptingToKill(false);

			// Cops are not counted as killed victims.
			if (targetVictim.victimType != Victim.VictimType.Cop)
			{
				GameStateManager.Instance.VictimsKilled++;
			}

			targetVictim.ShowScore();
		}

		// Only clears the target if it has not already been changed to another victim.
		if (ghostFace.GetTargetVictim() == targetVictim)
		{
			ghostFace.SetTargetVictim(null);
		}

		// The state changes before waiting out the die animation, so the ghost is free to act
		// while the camera stays zoomed.
		ghostFace.ChangeState(new State_DoNothing());

		yield return new WaitForSeconds(targetVictim.GetAnimController().GetLengthOfDie());

		if ( camBehavior!= null)
		{
			camBehavior.EndZoom();
		}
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
		return 5;
	}

	public void OnDrawGizmos()
	{

	}
}
