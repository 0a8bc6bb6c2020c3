using UnityEngine;
using System.Collections.Generic;

public class Vision : MonoBehaviour
{
	public float reactionTimeInSecs = 0.1f; // The time GF must be seen before Victim reacts
	private float FOV = 90.0f;
	int numSecsGhostFaceMustBeVisibleBeforeScaringVictim = 3;
	float howLongWillKnowWhereGFIsAfterLosingSightOfHim = 2.0f;

	bool hasLOSToGhostFace;
	bool isGhostFaceInFOV;
	float timeGhostFaceInView = 0.0f;
	bool hasGhostFaceScaredVictim = false;
	GameObject ghostFaceObj;
	GhostFace ghostFace;
	Fear fear;
	Memory memory;
	CapsuleCollider capsuleCollider;
	bool hasPlayedSeenSound = false;
	LayerMask raycastLayerMask = 0;
	RaycastHit hit;
	public string hitTag; // Used for debugging

	Collider roomVisionDisabledIn = null;
	bool isVisionEnabled = false;
	
	Victim victim;

	private Vector3 posLastSeenGhostFace;
	private Collider roomLastSeenGhostFace;
	private float timeSinceLastSawGFInSecs;
	private List<SoundFile> copYells; // Used for cops yelling when discovering intruder
	private bool copSeenGhostFaceTipShown;

	void Awake()
	{
		ghostFaceObj = GameObject.Find("GhostFace");
		ghostFace = ghostFaceObj.GetComponent<GhostFace>();
		capsuleCollider = ghostFaceObj.GetComponent<CapsuleCollider>();
		victim = GetComponent<Victim>();
		fear = GetComponent<Fear>();
		memory = GetComponent<Memory>();
		
		// The ray can only hit walls, player and doors; colliders on all other layers do not block
		// line of sight.
		raycastLayerMask |= (1 << LayerMask.NameToLayer("walls"));
		raycastLayerMask |= (1 << LayerMask.NameToLayer("player"));
		raycastLayerMask |= (1 << LayerMask.NameToLayer("doors"));
		
		// Converted once here, so FOV holds cos(90°) = 0 and IsPositionInFOV compares cosines, not
		// degrees.
		FOV = Mathf.Cos (Mathf.Deg2Rad * FOV);
		
		isVisionEnabled = true;
		roomVisionDisabledIn = null;
		hasPlayedSeenSound = false;
		// Starting at the limit keeps KnowsWhereGhostFaceIs false until the first sighting.
		timeSinceLastSawGFInSecs = howLongWillKnowWhereGFIsAfterLosingSightOfHim;
		roomLastSeenGhostFace = null;

		if (victim.victimType == Victim.VictimType.Cop)
		{
			copYells = new List<SoundFile>();
			copYells.Add(new SoundFile("Audio/cop_yell_02", victim.gameObject, false));
			copYells.Add(new SoundFile("Audio/cop_yell_03", victim.gameObject, false));		
			copYells.Add(new SoundFile("Audio/cop_yell_04", victim.gameObject, false));			
		}

		copSeenGhostFaceTipShown = false;
	}

	void Update()
	{
		// These are cached before the death check, so the public getters stay current even when
		// the rest of Update is skipped.
		hasLOSToGhostFace = HasLOSToGameObject(ghostFaceObj);
		isGhostFaceInFOV = IsPositionInFOV(ghostFace.transform.position);

		// Dead victims no longer update sighting time, fear or memory of his position.
		if (victim == null || victim.GetFear().IsDead()) return;

		if (isVisionEnabled)
		{
			UpdateTimeGhostFaceInView();
			IfCanSeeGhostFaceUpdateFear();

			/* Updates the lastSeen Position and what Room he was in last time he was seen */
			if (CanSeeGhostFace())
			{
				// Show fun tip from cop
				if (victim.victimType == Victim.VictimType.Cop && GameStateManager.Instance != null && !copSeenGhostFaceTipShown)
				{	
					GameStateManager.Instance.ShowTip(TipMenu.Tip.CopSeesYou);
					copSeenGhostFaceTipShown = true;
				}

				if (!hasPlayedSeenSound)
				{
					ghostFace.PlaySeenSound();
					hasPlayedSeenSound = true;

					if (victim.victimType == Victim.VictimType.Cop)
					{
						// copYells is only built for cops in Awake, and this line is only reached
						// for cops; the int range excludes Count, so the index stays in bounds.
						copYells[Random.RandomRange(0, copYells.Count)].Play();
					}
				}

				posLastSeenGhostFace = ghostFace.transform.position;
				roomLastSeenGhostFace = ghostFace.GetCurrentRoom();
				timeSinceLastSawGFInSecs = 0.0f;
			}
			else
			{
				// start tracking how long ago we saw the ghostface
				timeSinceLastSawGFInSecs += Time.deltaTime;

				// shortly after losing sight of him, still keep track of where he is
				if (timeSinceLastSawGFInSecs < howLongWillKnowWhereGFIsAfterLosingSightOfHim)
				{
					// During the grace period the live position is still copied, so the victim
					// keeps tracking him for 2 seconds by default after losing sight.
					posLastSeenGhostFace = ghostFace.transform.position;
					roomLastSeenGhostFace = ghostFace.GetCurrentRoom();
				}
				// Resetting this lets the seen sound play again on the next sighting.
				hasPlayedSeenSound = false;
			}
		}
	}

	void UpdateTimeGhostFaceInView()
	{
		// If Ghost Face is in Field of View & Line of Sight & Ghost Face is Lit
		if (ghostFaceObj != null && IsGhostFaceLit() && isGhostFaceInFOV && HasLOSToGhostFace())
		{
			timeGhostFaceInView += Time.deltaTime;
		}
		else
		{
			// Clearing this lets the next continuous sighting raise fear again.
			hasGhostFaceScaredVictim = false;
			timeGhostFaceInView = 0.0f;
		}
	}

	bool IsGhostFaceLit()
	{
		Visibility visibility = ghostFaceObj.GetComponent<Visibility>();
		return visibility.IsLit();
	}

	public bool IsPositionInFOV(Vector3 position)
	{
		Vector3 directionFromMeToTarget = position - transform.position;
		directionFromMeToTarget.y = 0.0f; // Only compare on the horizontal plane
		directionFromMeToTarget.Normalize();
		
		Vector3 myForwardVector = transform.TransformDirection(Vector3.forward);
		
		float dot = Vector3.Dot(directionFromMeToTarget, myForwardVector); // Used easier compare, FOV is -1,1 instead of -PI,PI
		
		// Example: a target 60° off forward gives dot 0.5 and passes; one straight behind gives -1
		// and fails.
		return dot > FOV;
	}
	
	// Used in other scripts
	public bool HasLOSToGhostFace()
	{
		return hasLOSToGhostFace;
	}
	
	// Used in other scripts
	public bool IsGhostFaceInFOV()
	{
		return isGhostFaceInFOV;
	}
	
	// Used in other scripts
	public bool HasLOSToGameObject(GameObject target)
	{
		if (target.collider == null) return false;

		Vector3 closerToGroundForRaycastFromVictim = transform.position;

		closerToGroundForRaycastFromVictim.y += 0.5f;

		/* Shoot a raycast at object's collider, if what is shot back is the collider,
		 * then there is an unobstructed line of sight */
		Vector3 positionToShootRayAt = target.collider.transform.position + capsuleCollider.center;
		Vector3 rayToTarget = positionToShootRayAt - closerToGroundForRaycastFromVictim;

		if (Physics.Raycast(closerToGroundForRaycastFromVictim, rayToTarget, out hit, 1000.0f, raycastLayerMask))
		{
			hitTag = hit.collider.gameObject.tag;
			// Easiest way to check if line of sight to player: check for collider.
			if (hit.collider.gameObject.tag == target.transform.tag)
			{
				return true;
			}
			// If collider is NOT player, but collider is further than player, there is still line of sight
			else if (hit.distance * hit.distance > rayToTarget.sqrMagnitude)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			// A ray that hits nothing within 1000 units counts as clear line of sight.
			return true;
		}
	}
	
	// To reduce calculations in FSM, we check if victim saw Ghostface in update instead of Expensive Function
	void IfCanSeeGhostFaceUpdateFear()
	{
		// Fear is raised once per continuous sighting; UpdateTimeGhostFaceInView clears the flag
		// when sight is lost.
		if (CanSeeGhostFace() && !hasGhostFaceScaredVictim)
		{
			fear.SetSeenGhostFace();
			hasGhostFaceScaredVictim = true;
		}
	}

	// Cheap, Used in other scripts
	public float GetNumSecsGhostFaceInView()
	{
		return timeGhostFaceInView;
	}
	
	public void SetNumSecsGhostFaceInView(int time)
	{
		// Only whole seconds can be set; any accumulated fraction is replaced.
		timeGhostFaceInView = time;
	}
	// Cheap, Used in other scripts
	public bool CanSeeGhostFace()
	{
		// Strictly greater: he must stay visible longer than reactionTimeInSecs (0.1 s by default)
		// before this turns true.
		return reactionTimeInSecs < timeGhostFaceInView;
	}
	
	// Expensive, Used in other scripts
	public bool CanSeeGhostFace_Expensive()
	{
		if (ghostFaceObj != null && IsGhostFaceLit() && IsPositionInFOV(ghostFaceObj.transform.position) && HasLOSToGhostFace())
		{
			return true;
		}
		return false;
	}

	public bool KnowsWhereGhostFaceIs()
	{
		// True while he is visible, or for 2 seconds by default after sight is lost.
		return CanSeeGhostFace() || timeSinceLastSawGFInSecs < howLongWillKnowWhereGFIsAfterLosingSightOfHim;
	}

	public Vector3 GetPosLastSeenGhostFace()
	{
		return posLastSeenGhostFace;
	}

	public float GetTimeSinceLastSeenGhostFace()
	{
		return timeSinceLastSawGFInSecs;
	}

	public bool HasSeenGhostFace()
	{
		// True once a sighting has stored a non-null room.
		return roomLastSeenGhostFace != null;
	}
	
	public void OnDrawGizmos()
	{
	}
}
