/*
 * Drives a Victim subclass that carries a gun. Awake moves the gun model under the left-hand bone
 * and hides the gun mesh and its muzzle light. Update shows the gun only during the shoot or late
 * gun-pulling animation, runs the light timer and flashes the fear ring. Think picks one state by
 * fixed priority, ending in patrol.
 */
using UnityEngine;

public class Cop : Victim 
{
	// private
	private Transform handTransform = null;
	private Transform gunTransform = null;
	private MeshRenderer gunRenderer = null;
	private int numTimesFiredGun = 0;
	private Light gunFireLight = null;
	private float gunTimeGunLightIsStillOn = 0f;
	/// <summary>
	/// Starts at 10000 seconds instead of 0, so before any bump it reads as a long time ago; Think
	/// resets it to 0 on each bump.
	/// </summary>
	private float timeSinceLastBumpedIntoGhostFace = 10000f;
   
    public float shootingRange = 5f;
    
    public int GetNumTimesFiredGun()
	{
		return numTimesFiredGun;
	}
	
	public void IncrementNumTimesFiredGun()
	{
		numTimesFiredGun++;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		handTransform = 
		transform.Find("Cop/Root/Waist/Chest/ShoulderBone/Left_Keybone/Left_Shoulder/Left_Elbow/Left_Hand");
		
		gunTransform = transform.Find("Gun/cop_gun");
		// Parenting to the hand bone makes the gun follow the hand animation.
		gunTransform.parent = handTransform;
		
		gunRenderer = gunTransform.GetComponentInChildren<MeshRenderer>();
		gunRenderer.enabled = false;
		
		numTimesFiredGun = 0;

		gunFireLight = transform.Find("Gun").gameObject.GetComponent<Light>();
		gunFireLight.enabled = false;
		gunTimeGunLightIsStillOn = 0f;
    }
	
	
	protected override void Update()
	{
		base.Update();

		timeSinceLastBumpedIntoGhostFace += Time.deltaTime;
		
		// Fire light update
		if( gunTimeGunLightIsStillOn <= 0f )
		{
			gunFireLight.enabled = false;
			gunTimeGunLightIsStillOn = 0f;
		}
		else
		{
			gunTimeGunLightIsStillOn -= Time.deltaTime;
		}

		if( fear.IsDead() == false )
		{
			// The gun shows for the whole Shoot_Gun clip but only after 0.75 seconds into
			// Pull_Gun, so it appears partway through the draw.
			if( animController.animation.IsPlaying("Shoot_Gun")  || 
					(animController.animation.IsPlaying("Pull_Gun") && animController.animation["Pull_Gun"].time > 0.75f ) )
			{
				gunRenderer.enabled = true;
			}
			else
			{
				gunRenderer.enabled = false;
			}
			
			gunTransform.position = handTransform.transform.position;

			// Update fear ring
            if( vision.KnowsWhereGhostFaceIs() == true )
            {
                fearRing.StartFlashing();
            }
            else
            {
                fearRing.StopFlashing();
            }
		}
    }

	//======================================================
	// AI INTERFACE STUFF
	//======================================================

	public override void Think()
	{
		if( disableAI )
		{
			StopAI();
			return;
		}

		// Chase ghost face if we know where he is
		if( vision.KnowsWhereGhostFaceIs() == true )
		{
		    stateMachine.ChangeToState_CopChaseGF();
			return;
		}

		if (testMoveTarget != null) 
		{
			stateMachine.ChangeToState_MoveToFollowTarget();
			return;
		}

		if (hearing.CanHearSomething())
		{
			stateMachine.ChangeToState_InvestigateSound();
			return;
		}


		// The flag is cleared first, so one noticed lamp change is handled once even when the lamp
		// turns out to be on.
		if (hasNoticedLampStateChange == true)
		{
			hasNoticedLampStateChange = false;
			
			// Turn light back on if its off
			if (lampToInvestigate.GetComponent<LampState>().IsOn == false)
			{
				stateMachine.ChangeToState_TurnLightOn(new FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn ());
				return;
			}
		}

		// Neither this branch nor the bump branch below returns, so the final
		// ChangeToState_CopPatrol call still runs after them in the same Think.
		if (isCurrentRoomDark)
		{
			stateMachine.ChangeToState_InvestigateRoom();
		}

		if (fear.HasJustBumpedIntoGhostFace == true)
		{
			timeSinceLastBumpedIntoGhostFace = 0f;

			// Shoots only when GhostFace is not lit; the bump flag is cleared either way.
			if (ghostFaceVisibility.IsLit() == false)
			{
				stateMachine.ChangeToState_CopShootAtGF();
			}
			
			fear.HasJustBumpedIntoGhostFace = false;
		}
		
		// default
		stateMachine.ChangeToState_CopPatrol();
	}

    public float GetShootingRange()
    {
        return shootingRange;
    }

    public bool IsWithinShootingRangeOfGF()
    {
        // Compares squared distances to skip a square root: with range 5 the bound is 25, so a cop
        // 4 units away (16) is in range and one 5 away is not.
        return (transform.position - ghostFaceVisibility.transform.position).sqrMagnitude < (shootingRange*shootingRange);
    }

	public float GetTimeSinceLastBumpedIntoGhostFace()
	{
		return timeSinceLastBumpedIntoGhostFace;
	}

	public void FireLightOn()
	{
		// Update turns the light off on the first frame after this timer has run down to zero or
		// below.
		gunTimeGunLightIsStillOn = Constants.GunFireLightTimeOn;
		gunFireLight.enabled = true;
	}
}
