/*
 * Controls the player character. Update first runs through gates (death, the freeze after a missed
 * QTE, an active slash QTE, a kill in progress, disabled control), then ticks the current IState.
 * Only in the Play state, or when isTesting, does it turn touch into commands: a held touch means
 * dragging, releasing a hold stops and logs the drag time, and a tap raycasts against mask so
 * PerformClickAction can choose a state from the hit object's tag. ChangeState only swaps to an
 * interruptible state of a different type. Movement goes through Seeker path requests and
 * AIFollow. Initialize runs once, on the first Update.
 */
using UnityEngine;
using System.Collections;

public class GhostFace : MonoBehaviour 
{
    
    /// <summary>
    /// Set to 5 in Start and to 0 by Die; IsDead checks for &lt;= 0.
    /// </summary>
    int numLivesRemaining;
    
    [SerializeField] private Transform bloodParticles;
    /// <summary>
    /// One instance reused for every SpawnBloodParticles call.
    /// </summary>
    private Transform bloodParticlesInstance; 
	
	/// <summary>
	/// The prefab instantiated as the move-target ring.
	/// </summary>
	public Transform target;
    public Transform pathTrail;
	private Seeker seeker;

	private AIFollow follow;
	
	
	private const float walkSpeed = 1.2f;
    /// <summary>
    /// UpdateRunningFootstepsSound counts speeds above the midpoint (1.2 + 2.6) / 2 = 1.9 as
    /// running.
    /// </summary>
    private const float runSpeed = 2.6f;
    
	private CapsuleCollider capsuleCollider;
	
	/// <summary>
	/// The last hit from the tap raycast in Update, which writes this field; the move helpers,
	/// GetTouchPoint, GetTargetPos and ChangeStateBasedOnTargetVictimsStatus read it.
	/// </summary>
	private RaycastHit touchPoint;	
	public LayerMask mask;

    private IState<GhostFace> currentState;
    
    public Victim targetVictim;

    
    /// <summary>
    /// Starts at the penalty length, so no freeze happens at startup.
    /// </summary>
    private float timeSinceLastFailedKillAttempt;
    
    private bool isAutoFollowingTargetVictim;

    
    private Switch targetSwitch;
    
    public bool IsZombie = false;
    
    private GhostFaceAnim animController;
    
    private FearRing moveRing;
    private GhostFaceStatusRing statusRing;
    
	public Transform statusRingPrefab;
	
	private GameStateManager gameStateManager;

    /// <summary>
    /// Holds cos 45°, about 0.707, compared against a dot product, so the cone spans 45° either
    /// side of forward.
    /// </summary>
    private float FOV = Mathf.Cos(45.0f * Mathf.Deg2Rad);
    
    private Collider currentRoom;
    public int NumLivesRemaining
    {
        get
        {
            return numLivesRemaining;
        }
    }
    
    
    private bool isInitialized = false;

    

    public FearRing GetMoveRing()
    {
        return moveRing;
    }
    
    public float GetWalkSpeed()
    {
        return walkSpeed;
    }
    
    public float GetRunSpeed()
    {
        return runSpeed;
    }

    private bool isUserControlDisabled;
    public void SetIsUserControlDisabled(bool val)
    {
        isUserControlDisabled = val;
    }
    public bool IsUserControlDisabled()
    {
        return isUserControlDisabled;
    }
    public Vector3 GetTouchPoint()
    {
        return touchPoint.point;
    }
    

	// Use this for initialization
	void Start() 
    {       
        bloodParticlesInstance = (Transform)Instantiate(bloodParticles);

        isInitialized = false;

        
        targetSwitch = null;

        isAutoFollowingTargetVictim = false;

        numLivesRemaining = 5;
        
        seeker = GetComponent<Seeker>();
        
        follow = GetComponent<AIFollow>();
        
        animController = GetComponent<GhostFaceAnim>();
	    
        capsuleCollider = GetComponent<CapsuleCollider>();
	    
	    gameStateManager = (GameStateManager)FindObjectOfType(typeof(GameStateManager));
	    

        
        if (seeker == null)
        {
        }
        
        CreateMoveTarget();
        // The marker starts at ghost face's own position.
        moveRing.setMoveTargetPosition(transform.position);
        
        CreateStatusRing();
        
        timeSinceLastMadeFootstepSound = 0.0f;
        timeSinceLastFailedKillAttempt = Constants.GhostFaceFreezePenaltyWhenQTEMiss;
	}
    
    /// <summary>
    /// Quits the application if ghost face starts outside every room. A targetVictim already set in
    /// the inspector is followed at once.
    /// </summary>
    private void Initialize()
    {
        currentRoom = RoomQueries.GetRoomPositionIsIn(transform.position);

        
        if (currentRoom == null )
        {
            Application.Quit();
           
        }
                
        if (targetVictim != null)
        {                    
            ChangeState(new State_FollowTargetVictim());
        }        
    }

    /// <summary>
    /// Returns null when the point lies outside the camera's pixel rect or the camera has no
    /// GUILayer; otherwise it returns the layer's hit test.
    /// </summary>
    private GUIElement FindGUIElement (Camera camera ,Vector3 mousePosition)
    {
        Rect pixelRect = camera.pixelRect;
        if (!pixelRect.Contains (mousePosition))
            return null;
     
     
        GUILayer guiLayer = (GUILayer)camera.GetComponent(typeof(GUILayer));
        if (!guiLayer)
            return null;
     
        return guiLayer.HitTest (mousePosition);
    }

    public bool isDragged = false;
    public bool isTapped = false;

    /// <summary>
    /// Measured in GameStateManager.GameTime units.
    /// </summary>
    public float longestDragTime = 0.0f;
    private float startDragTime = 0.0f;
	
    // Update is called once per frame
    void Update()
    {
        
        // Initialize runs from the first Update and not from Start.
        if (!isInitialized)
        {            
            isInitialized = true;
            Initialize();           
        }
        
        UpdateRunningFootstepsSound();
        
        // Counts even while dead or frozen, so the penalty window keeps running out.
        timeSinceLastFailedKillAttempt += Time.deltaTime;


        if (IsDead())
        {
            return;
        }
        
        
        // After ResetTimeSinceLastFailedKillAttempt sets this to 0, ghost face is stopped every
        // frame and ignores input until the penalty time has passed.
        if (timeSinceLastFailedKillAttempt < Constants.GhostFaceFreezePenaltyWhenQTEMiss)
        {
            StopMoving();
            return;
        }                                              
        
        if (SlashVictimQTE.IsActive())
        {
            return;
        }

        if (IsKillingVictim())
        {
            return;
        }
        
        
        if (isUserControlDisabled)
        {
            return;
        }
        
        // The current state ticks even outside Play; only the input handling below is limited to
        // Play.
        if (currentState != null)
        {
            currentState.Update(this);
        }

        
        
        //Exit update if the game is not in play.
        if (!isTesting && GameStateManager.Instance != null &&
            GameStateManager.Instance.CurrentState != GameStateManager.GameState.Play)
        {
            return;
        }
        
        if (InputManager.IsTouchHeld())
        {
            //Cannot drag zombies
            if (IsZombie)
            {
                return;
            }
            // 0 marks "no drag running", so the start time is taken once per hold.
            if (startDragTime == 0.0f)
            {
                startDragTime = GameStateManager.Instance.GameTime;
            }
            isDragged = true;
            ChangeState(new State_BeingDraggedByPlayer());
            
        } else if (InputManager.IsTouchHeldReleased()) {
            // Ending a hold drops the target, resets speed and animation, and idles ghost face.
            targetVictim = null;
            follow.speed = walkSpeed;
            animController.SetSpeed(0);
            ChangeState(new State_DoNothing());
            

            
            
            // For example, a drag started at GameTime 10.0 and released at 13.5 lasts 3.5, which
            // replaces longestDragTime if it is larger.
            float currentDragTime = GameStateManager.Instance.GameTime - startDragTime;
            if (currentDragTime > longestDragTime)
            {
                longestDragTime = currentDragTime;
            }
            startDragTime = 0.0f;
        } else if (InputManager.IsTouchReleased())
        {
            isAutoFollowingTargetVictim = false;



            //If HUD was touched, then don't do anything.
            if (!isTesting && GameStateManager.Instance != null && GameStateManager.Instance.IsHUDTouched())            
            {               
                return;
            } 
            
            isTapped = true;
               
            
            //Check if we clicked down within the Screen Rectangle (Canvas) if there are no mouse drags.
            if (!InputManager.isScreenDrag())
            {
                //Take precedence over ghost face if screen is being panned.
                if (Camera.main.GetComponent<CameraBehaviour>().IsPanned())
                {
                    // While the view is panned, a tap only clears the pan; it does not move ghost
                    // face.
                    InputManager.CancelScreenDrag();
                    Camera.main.GetComponent<CameraBehaviour>().CancelScreenDrag();
                } 
                else
                {
                    // Casts up to 1000 units, against the mask layers only.
                    Ray ray = Camera.main.ScreenPointToRay(InputManager.getTouchLocation());
                    if(!IsZombie && Physics.Raycast(ray,out touchPoint, 1000.0f, mask))
                    {
                        // The pan is cleared only when the click action reports that it acted.
                        if (PerformClickAction(touchPoint))
                        {
                            InputManager.CancelScreenDrag();
                            Camera.main.GetComponent<CameraBehaviour>().CancelScreenDrag();
                        }
                    }
                }
            }				
        }
	}
    
    private float timeSinceLastMadeFootstepSound = 0.0f;
    private float timeBetweenFootstepSounds = 1.0f;
    
    //Should be in own class, but moving so fast, just throwing ift here. 
    //Timer must be taken while running. Lets skip that on this sound and just go with since time since last made foot steps.
    private void UpdateRunningFootstepsSound()
    {
        timeSinceLastMadeFootstepSound += Time.deltaTime;
        // At most one sound per second, and only above the running speed threshold.
        if (timeSinceLastMadeFootstepSound > timeBetweenFootstepSounds && follow.GetCurrentSpeed() > (walkSpeed + runSpeed) / 2)
        { 
            timeSinceLastMadeFootstepSound = 0.0f;   
            Sound.AddRunningFootstepsSound(this);
        }
    }      


    public string whatsHit;
    
    /// <summary>
    /// Rooms are tracked by trigger tag; Initialize sets the first one.
    /// </summary>
    public void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("room"))
            currentRoom = collider;
    }
    
    public void PathComplete(Vector3[] newPoints) {
    }

    
    
    public bool ghostFaceAbleToOperateSwitchesWithoutMovingToThem;
    
    
	/// <summary>
	/// Returns false for zombies, outside Play, and on phones; any other tag, including one matched
	/// by no branch, returns true. Clearing targetVictim first means any tap other than on a live
	/// victim drops the current target.
	/// </summary>
	bool PerformClickAction (RaycastHit touchPoint)
	{								                  
        if (IsZombie)
        {
            return false;
        }

		targetVictim = null;
        
		if (!isTesting && gameStateManager != null &&
            gameStateManager.CurrentState != GameStateManager.GameState.Play)
		{
			return false;
		}
        

        
        whatsHit = touchPoint.collider.gameObject.tag;				
		if (whatsHit == "switch")
		{
			Switch myTarget = touchPoint.collider.gameObject.GetComponent<Switch>();
			
			// With the flag set, the switch toggles from afar; otherwise ghost face walks to it
			// through State_OperateSwitch.
			if (myTarget != null && ghostFaceAbleToOperateSwitchesWithoutMovingToThem)
			{
				myTarget.ToggleOnOff(transform.gameObject);
			    // Counts toward the light_count progress, with 100 as its goal.
			    Statistics.Instance.IncreaseCountProgress("light_count", 1, 100, Achievements.hundred_lights);
			}
			else
			{
			    moveRing.setMoveTargetPosition(touchPoint.point);
				myTarget.MarkAsTouched();
				ChangeState(new State_OperateSwitch(myTarget));
			}
		}
		else if (whatsHit == "victim")
		{
			targetVictim = touchPoint.collider.gameObject.GetComponent<Victim>();
			
			ChangeStateBasedOnTargetVictimsStatus();
		}
		else if (whatsHit == "victim tap")
		{
			// Taps can hit a child collider, so the Victim is read from its parent.
			targetVictim = touchPoint.collider.gameObject.transform.parent.GetComponent<Victim>(); //<- this is crazy.
			
			ChangeStateBasedOnTargetVictimsStatus();
		}
        else if (whatsHit == "power line")
        {
            // The PowerLine is looked up in the scene by type, not read from the hit collider.
            PowerLine p = (PowerLine)FindObjectOfType(typeof(PowerLine));
            p.SwitchOff(gameObject);
            
        }
		else if (whatsHit == "phone")
		{                                            			
			return false;
		}
		else if (whatsHit == "floor")
		{
            moveRing.setMoveTargetPosition(touchPoint.point);
			ChangeState(new State_MoveToPosition());
		}
        return true;
	}
    
    
    /// <summary>
    /// Dead victims are not followed; ghost face walks to the tapped point instead.
    /// </summary>
    private void ChangeStateBasedOnTargetVictimsStatus()
    {
        moveRing.setMoveTargetPosition(touchPoint.point);
        if (!targetVictim.GetFear().IsDead()) {
            ChangeState(new State_FollowTargetVictim());
        }
        else
        {   
            moveRing.setMoveTargetPosition(touchPoint.point);
            
            ChangeState(new State_MoveToPosition());
            
        }
    }
    
	/// <summary>
	/// The first state is always entered. After that, Exit runs before Enter, and a request is
	/// ignored when the current state is not interruptible or is of the same type, so a hold that
	/// asks for the drag state every frame enters it just once.
	/// </summary>
	public void ChangeState(IState<GhostFace> newState)
	{

        if (currentState == null)
        {
            currentState = newState;
            newState.Enter(this);
        }
        else if (currentState.IsInterruptible(this) && (newState.GetType() != currentState.GetType())) 
		{                          
            currentState.Exit(this);
			currentState = newState;
			newState.Enter(this);
		}
	}
    
    
    /// <summary>
    /// Moves the single shared emitter to the position and emits there.
    /// </summary>
    public void SpawnBloodParticles(Vector3 position)
    {
        bloodParticlesInstance.position = position;
        bloodParticlesInstance.particleEmitter.Emit();
    }
    
    public void KillTargetVictim()
    {
        ChangeState(new State_KillVictim());
    }
    
    public bool IsBeingDragged()
    {
        if (currentState == null)
        {
            return false;
        }
        
        return currentState.GetType() == typeof(State_BeingDraggedByPlayer);
    }

	public void MoveToTarget(Vector3 target)
	{
		// Requests a path from the seeker's own position; AIFollow carries out the movement.
		seeker.StartPath(seeker.transform.position, target);
	}
	
	public void MoveToTouchTarget()
	{
		MoveToTarget(touchPoint.point);
	}
	

	public bool IsAtTarget()
	{
		return follow.HasReachedTarget();
	}
    
    public Vector3 GetTargetPos()
    {
        return touchPoint.point;
    }
    
	public void StopMoving()
	{
		GetComponent<AIFollow>().ForceStop();
	}
	
	
	public bool IsStationary()
	{
		// Any speed under 0.1 counts as standing still.
		return GetComponent<AIFollow>().GetCurrentSpeed() < 0.1f;
	}

	
	public Victim GetTargetVictim()
	{
		return targetVictim;
	}

    public void SetTargetVictim(Victim victim)
    {
        targetVictim = victim;
    }
	
    public Switch GetTargetSwitch()
    {
        return targetSwitch;
    }
    
    public void SetTargetSwitch(Switch s)
    {
        targetSwitch = s;
    }
	
	public GhostFaceAnim GetAnimController()
	{
		return animController;
	}
	

	public AIFollow GetFollow()
	{
		return follow;
	}

    public Collider GetCurrentRoom()
    {
        return currentRoom;
    }
	
	public float GetTimeSinceLastFailedKillAttempt()
	{
		return timeSinceLastFailedKillAttempt;
	}
	
	public void ResetTimeSinceLastFailedKillAttempt()
	{
		timeSinceLastFailedKillAttempt = 0.0f;
	}
    
    
    public bool isImmortal;
	/// <summary>
	/// Ignored when immortal or already dead. Die sets lives to 0 before its first yield, so a
	/// second call cannot start another coroutine.
	/// </summary>
	public void SetDead()
	{
		if (!isImmortal && !IsDead())
		{
			StartCoroutine(Die());
		}
	}
	
	IEnumerator Die()
	{
		numLivesRemaining = 0;
		StopMoving();
		animController.PlayDead();
		// Waits for the death animation to finish before telling GameStateManager.
		yield return new WaitForSeconds(animController.GetLengthOfPlayDead());
        
        if (GameStateManager.Instance != null)
        {   
            GameStateManager.Instance.GhostFaceDies();   
        }
           
	}
    

	public bool IsDead()
	{
		return numLivesRemaining <= 0;
	}
	
		
	
    private void CreateMoveTarget()
    {        
        Transform instance = (Transform)Instantiate(target);
        moveRing = instance.GetComponent<FearRing>();
    }


    private void CreateStatusRing()
    {
        Transform instance = (Transform)Instantiate(statusRingPrefab);
        statusRing = instance.GetComponent<GhostFaceStatusRing>();
    }

	/// <summary>
	/// Does not restart a sound that is already playing; the volume is set again on each start.
	/// </summary>
	public void PlaySeenSound()
	{
		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().volume = Constants.generalFXVolume;
			audio.Play();

		}
	}
    	
	
    public bool isTesting = false;
    
    public bool IsDirectlyFacingPosition(Vector3 position)
    {
	    return follow.IsDirectlyFacingPosition(position);
    }
    

    //If the position is <FOV% of our direction position, return true (planar).
    public bool IsPositionInFOV(Vector3 position)
    {
        // Height is removed, so the test works on the ground plane.
        Vector3 testDir = position - transform.position;
        testDir.y = 0;
        testDir.Normalize();
        
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        
        return Vector3.Dot(testDir, forward) > FOV;
    }
    
    //Check if the height*2 radius is intersecting with another.
    public bool IsCloseToTargetVictim()
    {
        if (targetVictim == null)
        {
            return false;
        }
        
        // Compares the axis-aligned bounds of the two colliders, not their exact shapes.
        return capsuleCollider.bounds.Intersects(targetVictim.collider.bounds);
    }


    public bool IsCloseToPosition(Vector3 position, float threshold)
    {
        Vector3 dir = position - transform.position;
        dir.y = 0;
        
        // Compares squared lengths; a threshold of 2 means the squared planar distance must be
        // under 4.
        return dir.sqrMagnitude < threshold*threshold;
    }

    
    
    public string GetStateName()
    {
        return currentState == null ? "None assigned" : currentState.GetType().ToString();
    }
    
    public bool IsKillingVictim()
    {
        // True only while the current state is exactly State_KillVictim.
        return currentState != null && currentState.GetType() == typeof(State_KillVictim);
    }

    
    private bool toggleObstacle;

    
	public void OnDrawGizmos()
	{
        if (currentState != null)
        {
		    currentState.OnDrawGizmos();   
        }
	}
}
