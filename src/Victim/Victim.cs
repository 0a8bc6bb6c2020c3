/*
 * Drives one victim character: each frame it first registers itself with its starting room and the
 * switch listeners, then checks contact with GhostFace and, while alive, runs Think to pick a
 * state on its VictimStateMachine before updating that machine. Room triggers and switch
 * notifications set flags such as a noticed lamp change, a dark room, a motion sensor that is off
 * or a phone present. Think and the state machine read these flags through the getters. The Fear,
 * Memory, Vision and Hearing components on the same object feed the decisions, and Memory keeps
 * remembered switch states and corpses already seen. A death runs SetDead and then DropDownDead,
 * which alerts other victims who can see the body and asks the VictimSpawner for a cop.
 */
using UnityEngine;
using System.Collections;
using System;

public class Victim : MonoBehaviour, ISwitchListener { 
    public enum VictimType { Jock, MaleArtStudent, MaleNerd, FilmBuff, Stoner, Cop, Cheerleader, Slut,
                             FemaleNerd, FemaleArtStudent, Goth, PreppyGirl, None }
    public VictimType victimType;
    
    protected Memory memory;
    protected VictimStateMachine stateMachine;
    protected Fear fear;
    protected Vision vision;
    protected Hearing hearing;
    /// <summary>
    /// Taken from the GhostFace object in Awake, not from this victim.
    /// </summary>
    protected Visibility ghostFaceVisibility;
    protected GhostFace ghostFace;
    protected AIFollow follow;
    protected Seeker seeker;
    protected VictimAnim animController;

    public Transform fearRingPrefab;
    protected FearRing fearRing;
    public Transform targetIndicatorPrefab;
    protected TargetIndicator targetIndicator;
    
    
    /// <summary>
    /// The room trigger collider this victim is inside. Initialize and OnTriggerEnter set it, and
    /// every RoomQueries lookup here is keyed by it.
    /// </summary>
    protected Collider currentRoom = null;
    protected Room room = null;

    protected Friends friends = null;
    
    /// <summary>
    /// Update adds deltaTime before Think runs, so after a reset to the minimum the strict &gt;
    /// test in Think already passes on the next frame.
    /// </summary>
    protected float timeSinceLastLookedForFriends;
    protected float minTimeAllowedBetweenLookingForFriends = 5.0f;
    /// <summary>
    /// Set by a seen or remembered lamp change made by someone else. Think clears it the first time
    /// it reads it, whether or not it acts on it.
    /// </summary>
    protected bool hasNoticedLampStateChange = false;
    protected GameObject lampToInvestigate = null;
    protected bool hasFailedToTurnOnLampUnderInvestigation = false;
    protected GameObject switchToUse = null;
    
    /// <summary>
    /// True unless some lamp in the current room is on. It is recomputed on room entry and cleared
    /// when a visible lamp is switched on.
    /// </summary>
    protected bool isCurrentRoomDark = false;
    
    protected bool hasNoticedMotionSensorThatIsOff = false;
    protected MotionSensor motionSensorToInvestigate = null;
    protected bool isInitialized = false;
    protected bool isPathError = false;

    protected SoundFile victimDieSound;
    
    protected CapsuleCollider ghostFaceCollider;
    protected CapsuleCollider thisCollider;
    protected CharacterController thisCharacterController;
    protected CharacterController ghostFaceCharacterController;
    protected bool isTouchingGF;
    /// <summary>
    /// Static, so it is shared by every victim: each Awake sets it back to true, and
    /// SetIsCollisionWithGhostFaceEnabled changes it for all victims at once.
    /// </summary>
    protected static bool isCollisionWithGhostFaceEnabled;
    
    protected bool isPhonePresentInCurrentRoom = false;
    protected GameObject phone = null;
    
    private float timeAlive;
    private bool isGhostFaceAttemptingToKill;
    private int numTimesScreamed;

    /// <summary>
    /// While true, Think calls StopAI every frame, which keeps the state machine forced to do
    /// nothing.
    /// </summary>
    public bool disableAI = false;
    public bool isFastIdleTickoverEnabled = false;
    public Transform testMoveTarget = null;
    
    public float walkSpeed = 1.0f;
    public float runSpeed = 1.6f;
    
    public bool showDebugText = true;

    public VictimStateMachine GetStateMachine() 
    {
        return stateMachine;
    }
    
    public Visibility GhostFaceVisibility
    {
        get { return ghostFaceVisibility; }
    }
    
    public GameObject GetSwitchToUse()
    {
        return switchToUse;
    }
    
    public bool IsCurrentRoomDark()
    {
        return isCurrentRoomDark;
    }
    
    public GameObject GetPhoneToUse()
    {
        return phone;
    }
    
    protected virtual void Awake() 
    {
        stateMachine = new VictimStateMachine(this);
        stateMachine.ChangeToState_DoNothing();
        
        isInitialized = false;
        isPathError = false;
        // Starting at the minimum lets the first Think search for a cop to follow straight away.
        timeSinceLastLookedForFriends = minTimeAllowedBetweenLookingForFriends;
        friends = new Friends();

        fear = GetComponent<Fear>();
        vision = GetComponent<Vision>();
        hearing = GetComponent<Hearing>();
        follow = GetComponent<AIFollow>();
        seeker = GetComponent<Seeker>();
        
        // Looks GhostFace up by object name, so the scene must contain an object named exactly
        // GhostFace or Awake throws here.
        ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
        ghostFaceVisibility = GameObject.Find("GhostFace").GetComponent<Visibility>();
        animController = GetComponentInChildren<VictimAnim>();
        
        ghostFaceCollider = ghostFace.gameObject.GetComponent<CapsuleCollider>();
        thisCollider = gameObject.GetComponent<CapsuleCollider>();
        
        ghostFaceCharacterController = ghostFace.gameObject.GetComponent<CharacterController>();
        thisCharacterController = gameObject.GetComponent<CharacterController>();
        
        isCollisionWithGhostFaceEnabled = true;
        
        memory = GetComponent<Memory>();
        
        // Keeps the colliders of child rigidbodies from colliding with this victim's own collider.
        Rigidbody[] rigidBodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rigidBody in rigidBodies)
            Physics.IgnoreCollision(transform.collider, rigidBody.collider);
            
        isTouchingGF = false;
        
        // These six types get the male die and scream sounds. Every other value, including None,
        // gets the female ones.
        if((victimType == VictimType.Cop) || (victimType == VictimType.FilmBuff) ||
            (victimType == VictimType.Jock) || (victimType == VictimType.MaleArtStudent) ||
            (victimType == VictimType.MaleNerd) || (victimType == VictimType.Stoner))
        {
            victimDieSound = new SoundFile("Audio/male_die_sound_02", gameObject, false);
            audio.clip = ResourcesManager.Instance.GetAudio("Audio/male_scream_01");
        }
        else
        {
            victimDieSound = new SoundFile("Audio/female_die_04", gameObject, false);
            audio.clip = ResourcesManager.Instance.GetAudio("Audio/female_scream_02");
        }
        
        victimDieSound.SetSoundVolume(Constants.generalFXVolume);
        audio.volume = Constants.generalFXVolume;
        
        CreateFearRing();
        
        // The indicator is a separate instance that is only told which victim it belongs to.
        // SetDead destroys it.
        Transform t = (Transform)Instantiate(targetIndicatorPrefab);
        targetIndicator = t.GetComponent<TargetIndicator>();
        targetIndicator.SetVictim(this);
        
        isPhonePresentInCurrentRoom = false;
        phone = null;
        
        numTimesScreamed = 0;
    }
    
    IEnumerator TestRigidBodyDeath()
    {
        yield return new WaitForSeconds(1.6f);
        SetDead();
    }
    
    /// <summary>
    /// Runs from Update until it succeeds. If the start position is in no room, it asks the
    /// application to quit and leaves isInitialized false, so the next Update tries again.
    /// </summary>
    protected void Initialize()
    {
        currentRoom = RoomQueries.GetRoomPositionIsIn(transform.position);
        
        if(currentRoom == null)
        {
            Application.Quit();
            return;
        }
        
        // A room collider without a Room component is allowed here, unlike in OnTriggerEnter.
        room = currentRoom.collider.gameObject.GetComponent<Room>();

        if(room != null)
        {
            room.AddVictim(this);
        }
        
        RoomQueries.AddVictim(this);
        
        // Reuses the room-entry lamp check to store the current lamp states in Memory and to set
        // isCurrentRoomDark for the starting room.
        RecordStatusOfLampsInStartPositionInMemory();
        // Registers this victim so that it receives OnSwitchStateChange calls.
        SwitchListeners.Attach(this);
        isInitialized = true;
        
        TestToSeeIfThereIsAPhoneInCurrentRoomToUse();
    }
    
    protected void RecordStatusOfLampsInStartPositionInMemory()
    {
        TestToSeeIfAnyLampsInCurrentRoomHaveChangedStateSinceLastVisited();
    }
    
    protected virtual void Update() 
    {
        if(isInitialized == false)
        {
            Initialize();
            return;
        }
        
        // The GhostFace contact test and the friend timer run even after death. Think, the scream
        // and the state machine run only while alive.
        TestForCollisionWithGhostFace();
        timeSinceLastLookedForFriends += Time.deltaTime;
        
        if(fear.IsDead() == false)
        {
            timeAlive += Time.deltaTime;
            
            Think();
            
            // Think reads HasJustBeenFrightened before it is cleared here, so the flee decision
            // and the scream happen in the same frame and only once per fright.
            if(fear.HasJustBeenFrightened == true)
            {
                Sound.AddScreamSound(this);
                ++numTimesScreamed;
                audio.Play();
                fear.HasJustBeenFrightened = false;
            }
            
            stateMachine.Update(this);
        }
    }
    
    public void StopAI()
    {
        disableAI = true;
        stateMachine.ForceToDoNothing();
    }
    
    public void StartAI()
    {
        disableAI = false;
    }
    
    /// <summary>
    /// Order matters. The lamp check recomputes isCurrentRoomDark before
    /// ReactToAnyCorpseFoundInRoom reads it, so corpses in a dark room are ignored on entry.
    /// Resetting the timer at the end makes the next Think look for a cop in the new room.
    /// </summary>
    public void OnTriggerEnter(Collider collider) 
    {
        if(collider.CompareTag("room"))
        {
            hasFailedToTurnOnLampUnderInvestigation = false;
            currentRoom = collider;
            room = collider.gameObject.GetComponent<Room>();
            // No null check: every collider tagged "room" must carry a Room component.
            room.AddVictim(this);
            
            TestToSeeIfAnyLampsInCurrentRoomHaveChangedStateSinceLastVisited();
            TestToSeeIfAnyMotionSensorsNeedTurningOn(); 
            TestToSeeIfThereIsAPhoneInCurrentRoomToUse();
            ReactToAnyCorpseFoundInRoom();

            friends.TestToSeeIfAnyEnemiesAreInCurrentRoom(this);
            timeSinceLastLookedForFriends = minTimeAllowedBetweenLookingForFriends;
        }
    }

    public void OnTriggerExit(Collider collider) 
    {
        if(collider.CompareTag("room"))
        {
            collider.gameObject.GetComponent<Room>().RemoveVictim(this);
        }
    }
    
    /// <summary>
    /// Reacts only to switches this victim has line of sight to. The exact-type comparisons mean
    /// subclasses of LampState or MotionSensor take neither branch.
    /// </summary>
    public void OnSwitchStateChange(Switch theSwitch) 
    {
        if(vision.HasLOSToGameObject(theSwitch.gameObject))
        {
            SwitchableObject attachedObject = theSwitch.GetAttachedObject();
            
            if(attachedObject.GetType() == typeof(LampState))
            {
                SetHasSeenLampStateChange(theSwitch);

                if(theSwitch.IsOn())
                {
                    isCurrentRoomDark = false;
                    ReactToAnyCorpseFoundInRoom();
                }
                
                // Storing the new state means a later visit to this room will not flag the same
                // change again.
                memory.RememberStateOfSwitch(theSwitch, theSwitch.IsOn());
            }
            else if(attachedObject.GetType() == typeof(MotionSensor))
            {
                if(theSwitch.IsOff())
                {
                    hasNoticedMotionSensorThatIsOff = true;
                    motionSensorToInvestigate = theSwitch.GetAttachedObject().GetComponent<MotionSensor>();
                }
            }
        }
    }
    
    /// <summary>
    /// Changes made by this victim are ignored. Turning a lamp off always raises fear, but turning
    /// one on raises fear only if GhostFace is visible at that moment.
    /// </summary>
    protected void SetHasSeenLampStateChange(Switch theSwitch)
    {
        if(theSwitch.GetSwitchOperator() != gameObject)
        {
            hasNoticedLampStateChange = true;
            lampToInvestigate = theSwitch.GetAttachedObject().gameObject;
                
            if(theSwitch.IsOff())
            {
                fear.SetSeenLightTurnOff();
            }
            else
            {
                if(vision.CanSeeGhostFace_Expensive())
                    fear.SeenGhostFaceWhenLightTurnedOn();
            }
        }
    }
    
    /// <summary>
    /// Only the first lamp whose state differs from memory is reported, but every lamp's current
    /// state is written back. For example, lamp A is remembered on and is now off, and lamp B is
    /// remembered off and is still off: A is reported, B is not, and the room stays dark. A room
    /// with no lamps counts as dark.
    /// </summary>
    protected void TestToSeeIfAnyLampsInCurrentRoomHaveChangedStateSinceLastVisited()
    {
        bool foundChangedLamp = false;
        ArrayList lamps = RoomQueries.GetLampsInRoom(currentRoom);
        isCurrentRoomDark = true;
        
        foreach(GameObject lamp in lamps)
        {
            Switch lampSwitch = lamp.GetComponentInChildren<Switch>();
            
            // Lamps not yet in memory can't count as changed; they are only recorded.
            if(memory.IsSwitchInMemory(lampSwitch))
            {
                if(foundChangedLamp == false)
                {
                    if(lampSwitch.IsOn() != memory.GetRememberedSwitchState(lampSwitch))
                    {
                        SetHasNoticedChangedLampStateChangeSinceLastVisited(lampSwitch);
                        foundChangedLamp = true;
                    }
                }
            }
            
            if(lampSwitch.IsOn())
            {
                isCurrentRoomDark = false;
            }

            memory.RememberStateOfSwitch(lampSwitch, lampSwitch.IsOn());
        }
    }

    /// <summary>
    /// Like SetHasSeenLampStateChange, but for changes found on returning to a room. A lamp found
    /// on adds no fear here.
    /// </summary>
    protected void SetHasNoticedChangedLampStateChangeSinceLastVisited(Switch theSwitch)
    {
        if(theSwitch.GetSwitchOperator() != gameObject)
        {
            hasNoticedLampStateChange = true;
            lampToInvestigate = theSwitch.GetAttachedObject().gameObject;
         
            if(theSwitch.IsOff())
            {
                fear.SetHasNoticedLightTurnedOffSinceLastTimeVisited();
            }
        }
    }
    
    /// <summary>
    /// Clears any sensor flagged by a switch notification, then scans every MotionSensor in the
    /// scene against the room bounds. If several are off, the last one found wins.
    /// </summary>
    protected void TestToSeeIfAnyMotionSensorsNeedTurningOn()
    {
        hasNoticedMotionSensorThatIsOff = false;
        motionSensorToInvestigate = null;
        
        UnityEngine.Object[] motionSensors = FindObjectsOfType(typeof(MotionSensor));
        
        foreach(MotionSensor motionSensor in motionSensors)
        {
            if(motionSensor.IsOff == true)
            {
                if(currentRoom.bounds.Contains( motionSensor.transform.position ))
                {
                    hasNoticedMotionSensorThatIsOff = true;
                    motionSensorToInvestigate = motionSensor;
                }
            }
        }
    }
    
    /// <summary>
    /// Skipped once Memory knows the phone line is cut. The loop variable shadows the field, hence
    /// this.phone. If several phones lie within the bounds, the last one found is kept.
    /// </summary>
    protected void TestToSeeIfThereIsAPhoneInCurrentRoomToUse()
    {
        isPhonePresentInCurrentRoom = false;
        
        if(memory.HasDiscoveredThatPhoneLineIsCut() == false)
        {
            GameObject[] phones = GameObject.FindGameObjectsWithTag("phone");
            
            foreach(GameObject phone in phones)
            {
                if(currentRoom.bounds.Contains(phone.transform.position))
                {
                    isPhonePresentInCurrentRoom = true;
                    this.phone = phone;
                }
            }
        }
    }
    
    /// <summary>
    /// Horizontal distance check that ignores height. With radii 0.3 and 0.4 the threshold is 1.5 ×
    /// 0.7 = 1.05, compared as 1.1025 against the squared distance. Fear is raised only on the step
    /// into contact; isTouchingGF stays true until the victim is beyond the threshold again.
    /// </summary>
    protected void TestForCollisionWithGhostFace()
    {
        if(fear.IsDead() == false)
        {
            if(isCollisionWithGhostFaceEnabled == true)
            {
                float maxDistanceConsidered =   1.5f * (ghostFaceCharacterController.radius + thisCharacterController.radius);
                Vector3 vectorToGhostFace =   ghostFace.transform.position - transform.position;
                vectorToGhostFace.y = 0;

                if(vectorToGhostFace.sqrMagnitude < maxDistanceConsidered * maxDistanceConsidered)
                {   
                    if(isTouchingGF == false)
                    {
                        fear.SetBumpedIntoGhostFace();
                        isTouchingGF = true;
                    }
                }
                else
                {
                    isTouchingGF = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Picks one state per call in priority order, returning as soon as one is chosen: disabled AI,
    /// an attempted kill, a fresh fright (flee), a test move target, a periodic search for a cop to
    /// follow, a heard sound, an unlit lamp to relight, an uninvestigated dark room, and otherwise
    /// idle.
    /// </summary>
    public virtual void Think()
    {
        if(disableAI == true)
        {
            StopAI();
            return;
        }
        
        if(isGhostFaceAttemptingToKill == true)
        {
            return;
        }
        
        if(fear.HasJustBeenFrightened == true)
        {
            if(friends.IsFollowingAFriend() == true || friends.GetNumFriendsFollowing() > 0)
            {
                // Breaks the follow link in both directions before fleeing.
                friends.UnStickWithFear();
                stateMachine.ChangeToState_Flee();
            }
            else
            {
                stateMachine.ChangeToState_Flee();
            }
            
            return;
        }
        else if(testMoveTarget != null)
        {
            follow.SetCurrentMoveTarget(testMoveTarget.position);
            stateMachine.ChangeToState_MoveToFollowTarget();
            return;
        }
        else if(timeSinceLastLookedForFriends > minTimeAllowedBetweenLookingForFriends)
        {
            // The timer is reset before searching, so a search that finds nobody still waits a
            // full interval.
            timeSinceLastLookedForFriends = 0;
            ArrayList victimsInRoom = RoomQueries.GetVictimsInRoom( currentRoom );
            
            foreach(Victim victimInRoom in victimsInRoom)
            {
                // Follows only another living cop who is neither following nor being followed, and
                // only if this victim's FearState ranks above that cop's.
                if
                (
                    victimInRoom != this &&
                    victimInRoom.GetFear().IsDead() == false &&
                    victimInRoom.GetVictimType() == VictimType.Cop &&
                    victimInRoom.GetFriends().IsFollowingAFriend() == false &&
                    victimInRoom.GetFriends().IsBeingFollowed() == false &&
                    fear.GetFearState() > victimInRoom.GetFear().GetFearState()
                )
                {
                    friends.SetFriendToBeFollowed(victimInRoom);
                    // Both sides are linked: this victim follows the cop, and the cop records this
                    // victim as a follower.
                    victimInRoom.GetFriends().AddFollowingFriend(this);
                    
                    stateMachine.ChangeToState_StickToFriend();
                    return;
                }
            }
        }
        
        if(hearing.CanHearSomething())
        {
            stateMachine.ChangeToState_InvestigateSound();
            return;
        }
        else if(hasNoticedLampStateChange == true)
        {
            hasNoticedLampStateChange = false;

            // lampToInvestigate must be set and carry a LampState when the flag is set. A
            // terrified victim, or one whose lamp is already back on, falls through to the checks
            // below.
            if(fear.GetFearState() != Fear.FearState.terrified &&
               lampToInvestigate.GetComponent<LampState>().IsOn == false)
            {
                stateMachine.ChangeToState_TurnLightOn(new FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn());
                return;
            }
        }
        
        if(isCurrentRoomDark == true &&
                    fear.GetFearState() != Fear.FearState.terrified &&
                    memory.GetLastRoomInvestigated() != currentRoom)
        {
            stateMachine.ChangeToState_InvestigateRoom();
            return;
        }
        
        
        stateMachine.ChangeToState_Idle();
    }
    
    public GameObject GetLampRequiringInvestigation()
    {
        return lampToInvestigate;
    }
    
    public void SetLampRequiringInvestigation(GameObject lamp)
    {
        lampToInvestigate = lamp;
    }
    
    public VictimType GetVictimType()
    {
        return victimType;
    }
    
    public void SetVictimType(VictimType vt)
    {
        victimType = vt;
    }
    
    public Fear GetFear()
    {
        return fear;
    }
    
    public AIFollow GetFollow()
    {
        return follow;
    }
    
    public Vision GetVision()
    {
        return vision;
    }
    
    public Vector3 GetMoveTarget()
    {
        return seeker.GetTarget();
    }
    
    /// <summary>
    /// Clears the path error for the new request; PathError sets it again.
    /// </summary>
    public void MoveToTarget(Vector3 target)
    {
        isPathError = false;
        seeker.StartPath(seeker.transform.position, target);
    }
    
    public void StopMoving()
    {
        follow.ForceStop();
    }
    
    /// <summary>
    /// Resets the timer to zero, which delays the next search for a cop by a full interval.
    /// </summary>
    public void SetUnstuck() 
    {
        timeSinceLastLookedForFriends = 0;
    }
    
    public Friends GetFriends()
    {
        return friends;
    }

    public VictimAnim GetAnimController()
    {
        return animController;
    }
    
    public Collider GetCurrentRoom()
    {
        return currentRoom;
    }
    
    public Memory GetMemory()
    {
        return memory;
    }
    
    public Hearing GetHearing()
    {
        return hearing;
    }
    
    public static void SetIsCollisionWithGhostFaceEnabled(bool val)
    {
        isCollisionWithGhostFaceEnabled = val;
    }
    
    public bool HasFailedToTurnOnLampUnderInvestigation()
    {
        return hasFailedToTurnOnLampUnderInvestigation;
    }
    
    public void SetHasFailedToTurnOnLampUnderInvestigation(bool val)
    {
        hasFailedToTurnOnLampUnderInvestigation = val;
    }
    
    public float GetTimeAlive()
    {
        return timeAlive;
    }
    
    public bool IsTouchingGhostFace()
    {
        return isTouchingGF;
    }
    
    public int GetNumTimesScreamed()
    {
        return numTimesScreamed;
    }
    
    /// <summary>
    /// Setting true stops movement and parks the state machine, and Think then returns early every
    /// frame until it is set false.
    /// </summary>
    public void SetIsGhostFaceAttemptingToKill(bool val)
    {
        isGhostFaceAttemptingToKill = val;
        
        if(isGhostFaceAttemptingToKill == true)
        {
            StopMoving();
            stateMachine.ChangeToState_DoNothing();
        }
    }
    
    public bool IsGhostFaceAttemptingToKill()
    {
        return isGhostFaceAttemptingToKill;
    }
    
    public void SetHasUsedPhone()
    {
        isPhonePresentInCurrentRoom = false;
        phone = null;
    }
    
    /// <summary>
    /// The IsDead guard ensures statistics are counted and the indicators destroyed only once. The
    /// statistics run before fear.SetDead because that call flips the guard.
    /// </summary>
    public void SetDead()
    {
        if(fear.IsDead() == false)
        {
            Statistics.Instance.IncreaseKillProgress(victimType);
            Statistics.Instance.IncreaseCountProgress("body_count", 1, 20, Achievements.kill_20_victims);

            fear.SetDead();
            
            StopMoving();
            stateMachine.ForceToDoNothing();
            
            // Stops this body from colliding with GhostFace or other victims.
            DisableCollisionWithOtherCharacters();
            
            if(fearRing != null)
                Destroy(fearRing.gameObject);
                
            if(targetIndicator != null)
                Destroy(targetIndicator.gameObject);
        }
    }
    
    public void ShowScore()
    {
        Score score = (Score)FindObjectOfType(typeof(Score));
        score.ScoreVictimKilled(this);
    }
    
    public void PlayDeathAnim()
    {
        StartCoroutine(DropDownDead());
    }
    
    /// <summary>
    /// Plays the death animation and the die sound, the latter only if this victim can see
    /// GhostFace. It then waits for the die animation length of GhostFace's current target victim.
    /// Afterwards every other victim whose field of view and line of sight reach the body reacts to
    /// it.
    /// </summary>
    public IEnumerator DropDownDead() 
    {
        animController.Die();
        
        if(victimDieSound != null)
        {
            if(vision.CanSeeGhostFace() == true)
            {
                victimDieSound.Play();
            }
        }

        yield return new WaitForSeconds(ghostFace.GetTargetVictim().GetAnimController().GetLengthOfDie());

        UnityEngine.Object[] victims = FindObjectsOfType(typeof(Victim));

        foreach(Victim v in victims)
        {
            if(v != this && v.GetVision().IsPositionInFOV(transform.position) &&
                    v.GetVision().HasLOSToGameObject(gameObject))
            {
                v.ReactToCorpse(this);
            }
        }
        
        // Any non-cop death queues a cop on the spawner, except on level 6.
        if(victimType != VictimType.Cop)
        {
            VictimSpawner spawner = (VictimSpawner)FindObjectOfType(typeof(VictimSpawner));
            
            if(GameStateManager.Instance.Level != 6)
            {
                spawner.SpawnACop();
            }
        }
    }
    
    /// <summary>
    /// Relies on isCurrentRoomDark being current, so callers update it first. Corpses in a dark
    /// room are not noticed.
    /// </summary>
    protected void ReactToAnyCorpseFoundInRoom()
    {
        if(isCurrentRoomDark == false)
        {
            ArrayList corpsesInRoom = RoomQueries.GetCorpsesInRoom(currentRoom);
            
            foreach(Victim corpseInCurrentRoom in corpsesInRoom)
            {
                if(corpseInCurrentRoom != this)
                {
                    ReactToCorpse(corpseInCurrentRoom);
                }
            }
        }
    }
    
    /// <summary>
    /// Each corpse raises this victim's fear once; Memory remembers it afterwards.
    /// </summary>
    protected void ReactToCorpse(Victim corpse)
    {
        if(memory.HasSeenDeadVictimBefore(corpse) == false)
        {
            fear.SetSeenCorpse();
            memory.RememberDeadVictim(corpse);
        }
    }
    
    /// <summary>
    /// Counts only victims in the same room and within this victim's field of view; line of sight
    /// is not checked.
    /// </summary>
    public bool IsIsolatedFromOtherVictims()
    {
        ArrayList victimsInRoom = RoomQueries.GetVictimsInRoom(currentRoom);
        
        foreach(Victim victimInRoom in victimsInRoom)
        {
            if(victimInRoom != this && vision.IsPositionInFOV(victimInRoom.transform.position) == true)
            {
                return false;
            }
        }
        
        return true;
    }
    
    public bool IsDirectlyFacingPosition(Vector3 position)
    {
        return follow.IsDirectlyFacingPosition(position);
    }
    
    /// <summary>
    /// IgnoreCollision works on pairs of colliders, so this covers GhostFace and every object
    /// tagged "victim" that exists now, for both the main collider and the child rigidbody
    /// colliders. Victims created later need another call, which VictimSpawner makes after spawning
    /// a cop.
    /// </summary>
    public void DisableCollisionWithOtherCharacters()
    {
        Collider ghostFaceCollider = GameObject.Find("GhostFace").collider;
        Physics.IgnoreCollision(transform.collider, ghostFaceCollider);
        Rigidbody[] rigidBodies = GetComponentsInChildren<Rigidbody>();
        
        foreach(Rigidbody rigidBody in rigidBodies)
            Physics.IgnoreCollision(rigidBody.collider, ghostFaceCollider);
        
        GameObject[] victims = GameObject.FindGameObjectsWithTag("victim");

        foreach(GameObject victim in victims)
        {
            if(victim.collider != transform.collider)
            {
                Physics.IgnoreCollision(transform.collider, victim.collider);

                foreach(Rigidbody rigidBody in rigidBodies)
                    Physics.IgnoreCollision(rigidBody.collider, victim.collider);
            }
        }
    }
    
    protected void CreateFearRing()
    {
        Transform f = (Transform)Instantiate(fearRingPrefab);
        fearRing = f.GetComponent<FearRing>();
        fearRing.SetVictim(this);
    }
    
    /// <summary>
    /// memory and stateMachine are null until Awake has run, for example in edit mode.
    /// </summary>
    public void OnDrawGizmos()
    {
        if(memory != null)
        {
            memory.OnDrawGizmos();
        }
        
        if(stateMachine != null)
        {
            stateMachine.OnDrawGizmos();
        }
    }
    
    public void PathError()
    {
        isPathError = true;
    }
    
    public bool IsPathError()
    {
        return isPathError;
    }
}
