using UnityEngine;
using System.Collections;
using System;

/* FInite state machine for cop
 *   Is in this state if the cop encounters the ghostface and believes he is a threat to safety of himself /
 *   some other objects.
 *   Is open to instant replacing, if the ghostface
 *   
 *   First, they shoot a single bullet (has an accuracy that depends on the distance to the ghostface, the longer the range the easier it is to miss the ghostface)
 *     if the cop's bullet hits, the ghost face is automatically dead
 *     if the cop's bullet misses, the cop shoos two more rounds 
 *          - the more rapid rounds has the same fixed probability to miss the ghost face
 *   Once the ghostface is dead, the cop will put away his gun (wait for a few secs) and enter the victory state
 */

public class AIState_CopShootAtGF: IState<Victim>
{
	GhostFace ghostface;
	float timeBetweenShots = 1f;
	bool isShooting;
	bool isGunPulled;
	Animation anim;
	float timeSinceLastShot;
	int numShotsFired;
	SoundFile gunFireSound;
	Score score;
	Bounds boundsToBlockInNavGraph;
	float maxTimeToSpendInStateWithoutFiringAShot = 3f; // if its been this amount of time and no shots have been fired (because no shots have been fired because we haven't aligned ourselves on the target), then fail the state
	
	public void Enter(Victim cop)
	{
		if (gunFireSound == null)
		{
			gunFireSound = new SoundFile("Audio/gun_shot_01", cop.gameObject, false);
		}
		
		ghostface = GameObject.Find("GhostFace").GetComponent<GhostFace>();
		anim = cop.GetComponentInChildren<Animation>();
		score = (Score)UnityEngine.Object.FindObjectOfType(typeof(Score));
		
		isShooting = false;
		isGunPulled = false;
		timeSinceLastShot = 0;
		numShotsFired = 0;
		cop.StopMoving();
		// StartCoroutine runs PullGun up to its first yield immediately, so
		// boundsToBlockInNavGraph is set before Enter returns and Exit can use it.
		cop.StartCoroutine(PullGun (cop));
	}
	
	public void Update(Victim cop)
	{	
		timeSinceLastShot += Time.deltaTime;
		
		// turn towards ghost face
		cop.GetFollow().RotateTowards(ghostface.transform.position);
		
		if (isGunPulled == true && isShooting == false && ghostface.IsDead() == false 
			&& cop.IsDirectlyFacingPosition(ghostface.transform.position) == true
			&& timeSinceLastShot > timeBetweenShots)
		{
			isShooting = true;
			// The interval runs from the start of a shot, and isShooting also holds off a new shot
			// until the animation ends.
			timeSinceLastShot = 0;
			cop.StartCoroutine(ShootAtGhostFace(cop));
		}
	}
	
	public IEnumerator PullGun (Victim cop)
	{
		anim["Pull_Gun"].wrapMode = WrapMode.ClampForever;
		anim["Pull_Gun"].speed = 2;
		anim.CrossFade("Pull_Gun");

		// turn off collider for cop in nav graph to avoid any
		// unnecessary obstacles in the nav graph

		boundsToBlockInNavGraph = cop.collider.bounds;
		
		AstarPath astar = (AstarPath)UnityEngine.Object.FindObjectOfType(typeof(AstarPath));
		// Exit passes these same bounds back with true, so they must not change while in this
		// state.
		astar.SetNodes(false, boundsToBlockInNavGraph, false);
		
		// Divided by the playback speed of 2: a 1.5 s clip waits 0.75 s.
		yield return new WaitForSeconds(anim["Pull_Gun"].length/anim["Pull_Gun"].speed);
		
		isGunPulled = true;
	}


	
	public IEnumerator ShootAtGhostFace (Victim cop)
	{
		// if last light is off then make it so that only the first shot of the cop has any window of a probability of missing
		if (cop.GhostFaceVisibility.IsLit() == false)
		{
			// When lit, shots 0 and 1 can never kill; only the third shot on can. Unlit, every
			// shot is tested.
			numShotsFired = 2;
		}
		
		
		// check if shot hits ghost face and kill if so
		if (numShotsFired > 1 
			&& WillShotHitTarget(cop, ghostface.transform.position) == true
			&& cop.GetVision().CanSeeGhostFace()==true)
		{
			ghostface.SetDead();
		}
		anim.Stop();	
		anim["Shoot_Gun"].wrapMode = WrapMode.ClampForever;
		anim.CrossFade("Shoot_Gun");
		gunFireSound.Play();
		
		((Cop)cop).FireLightOn();
		
		// only add the gun shot sound once, when one shot has already been fired
		if (numShotsFired == 1)
		{
			// Runs only on the second lit shot; unlit, numShotsFired is at least 2 here, so this
			// never runs.
			Sound.AddGunShotSound(ghostface);
		}
		
		yield return new WaitForSeconds(anim["Shoot_Gun"].length);
		isShooting = false;
		numShotsFired ++;
		
		((Cop)cop).IncrementNumTimesFiredGun();
		score.IncrementNumTimesGhostFaceShotAt();
	}
	
	// returns true if the object can be seen by the victim and an additional probability test that depends
	// on distance to given target is true
	public bool WillShotHitTarget(Victim cop, Vector3 target)
	{
		if (cop.GetVision().IsGhostFaceInFOV() == true
			&& cop.GetVision().HasLOSToGhostFace() == true
			&& cop.IsGhostFaceAttemptingToKill() == false)
		{
			float dist = (cop.transform.position - target).magnitude;
			// Chance falls linearly with distance: 1 at point blank, 0.6 at half range, 0.2 at
			// full range. It reaches 0 at 1.25 times the range, and a dark room halves it.
			float probBulletHits = 1 - 0.8f * dist/((Cop)cop).GetShootingRange();
			
			if (cop.IsCurrentRoomDark()==true) // ghost face is moving so cop needs better light to see him
			{
				probBulletHits *= 0.5f;	
			}
			
			return (UnityEngine.Random.value < probBulletHits);
		}
		return false;
	}

	public void Exit(Victim cop)
	{
		AstarPath astar = (AstarPath)UnityEngine.Object.FindObjectOfType(typeof(AstarPath));
		astar.SetNodes(true, boundsToBlockInNavGraph, true);
		anim.Stop();
	}
	
	public bool IsInterruptible(Victim cop)
	{
		// Finished when dead, or after at least one shot with none in progress and the ghost face
		// out of sight or out of range.
		if ( (cop.GetFear().IsDead() == true)
			|| ( (isShooting == false && numShotsFired >= 1) // at least one round fired sofar
				 &&  ((cop.GetVision().CanSeeGhostFace() == false) // either cannot see the ghost face
				 	 || (((Cop)cop).IsWithinShootingRangeOfGF() == false)) ) ) // or the ghost face is too far away to shoot at effectively
			{
				return true; // cop is finished	
			}
		
		return false;
	}
	
	public bool HasFailed(Victim cop)
	{
		// timeSinceLastShot counts from Enter, so this fails if no shot has started within 3 s,
		// for example when never facing the target.
		if (numShotsFired == 0 && timeSinceLastShot > maxTimeToSpendInStateWithoutFiringAShot)
		{
			return true;
		}
		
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
