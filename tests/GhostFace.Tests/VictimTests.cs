using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The victims and the cops of a level: their senses, their fear and the states they switch between.
public class VictimTests : IDisposable
{
	// The tips shown so far change what a level does first (the cop's cut scene...): each test plays as a first time.
	readonly TipMenu.Tip[] shownTips = Settings.Instance.ShownTips.ToArray();
	readonly bool firstLevelPlayed = Settings.Instance.Global.FirstLevelPlayed;

	public VictimTests()
	{
		// Every test starts with no tips shown and the first level not yet played.
		Settings.Instance.ShownTips.Clear();
		Settings.Instance.Global.FirstLevelPlayed = false;
	}

	public void Dispose()
	{
		Settings.Instance.ShownTips.Clear();
		// The same list is refilled in place from the copy.
		Settings.Instance.ShownTips.AddRange(shownTips);
		Settings.Instance.Global.FirstLevelPlayed = firstLevelPlayed;
		Settings.Instance.Save();
	}

	static string State(Victim victim)
	{
		object state = CurrentState(victim);
		// The name of the current state's class, or null while there is none.
		return state == null ? null : state.GetType().Name;
	}

	static object CurrentState(Victim victim)
	{
		// The private field's name is looked up by reflection and must match the state machine's.
		return typeof(VictimStateMachine).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(victim.GetStateMachine());
	}

	static bool IsRinging(GameObject phone)
	{
		return (bool)typeof(Phone).GetField("isRinging", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(phone.GetComponent<Phone>());
	}

	static float FlatDistance(Vector3 a, Vector3 b)
	{
		// The vectors are copies, so the caller's heights are untouched.
		a.y = b.y = 0f;
		return (a - b).magnitude;
	}

	// Level 1: GhostFace kills the nerd from the corridor, and the cop sent after the kill arrives
	static Cop CopAfterAKill()
	{
		// Seed 1 places the victims where these tests expect them.
		Play.StartPlaying(1);
		Play.Do(Play.TapAt(new Vector3(-3f, 0f, -2.8f)));
		Play.Do("wait 4");
		Play.Kill(Play.VictimOfType(Victim.VictimType.MaleNerd));
		Assert.True(Play.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(Cop)) != null, 6f));
		return (Cop)UnityEngine.Object.FindObjectOfType(typeof(Cop));
	}

	// ---- the jobs, played in the level

	[Fact]
	public void VictimsSpawnAtSpawnPointsStandAndThenWanderToOtherRooms()
	{
		Play.StartPlaying(1);
		Vector3[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint").Select(s => s.transform.position).ToArray();
		Victim[] victims = UnityEngine.Object.FindObjectsOfType(typeof(Victim)).Cast<Victim>().ToArray();
		Assert.Equal(3, victims.Length);
		Vector3[] start = victims.Select(v => v.transform.position).ToArray();
		Collider[] startRoom = victims.Select(v => v.GetCurrentRoom()).ToArray();
		foreach (Victim v in victims)
		{
			// Within 1 cm of a spawn point, heights aside.
			Assert.Contains(spawnPoints, p => FlatDistance(p, v.transform.position) < 0.01f);
			Assert.Equal("AIState_Idle", State(v));
		}

		// GhostFace out of their sight: nobody is frightened off the rounds, whatever the random idle times and rooms
		Play.GhostFace.GetComponent<Visibility>().Invisible = true;
		// After a second every victim still stands where it spawned.
		Play.Do("wait 1");
		for (int i = 0; i < victims.Length; i++)
			Assert.True(FlatDistance(start[i], victims[i].transform.position) < 0.01f);

		bool[] wandered = new bool[victims.Length];
		Assert.True(Play.RunUntil(() =>
		{
			for (int i = 0; i < victims.Length; i++)
				wandered[i] |= State(victims[i]) == "AIState_Idle" && victims[i].GetCurrentRoom() != startRoom[i]
					&& victims[i].GetCurrentRoom().GetComponent<Room>().roomName != "corridor";
			return wandered.All(w => w);
		}, 12f));
	}

	[Fact]
	public void AVictimHearsGhostFaceRunningAndGoesToLook()
	{
		Play.StartPlaying(1);
		Victim cheerleader = Play.VictimOfType(Victim.VictimType.Cheerleader);
		Assert.Equal("AIState_Idle", State(cheerleader));

		// held far to the left: GhostFace runs west along the corridor, past the class room's doorway
		Play.Do("hold 20 450 2");
		Assert.True(Play.RunUntil(() => State(cheerleader) == "AIState_InvestigateSound", 1f));
		Assert.IsType<SoundSource_RunningFootsteps>(cheerleader.GetHearing().GetSoundSource());
		// she walks the A* path to where the footsteps were heard
		Vector3 sound = cheerleader.GetHearing().GetPositionOfLatestSoundHeard();
		Vector3 before = cheerleader.transform.position;
		// Her target is within half a metre of where the footsteps were heard.
		Assert.True(FlatDistance(cheerleader.GetMoveTarget(), sound) < 0.5f);
		Play.Do("wait 1");
		Assert.True(FlatDistance(cheerleader.transform.position, before) > 0.5f);
	}

	[Fact]
	public void AVictimFindingItsRoomDarkTurnsTheLightBackOn()
	{
		Play.StartPlaying(2);
		// GhostFace switches the office lamp off, then waits in the dark office's far corner
		Play.Do("tap 610 126", "wait 3");
		Assert.True(Play.Lamp("principal office").IsOff);
		Play.Do(Play.TapAt(new Vector3(2.5f, 0f, 4.3f)));

		bool investigated = false;
		Assert.True(Play.RunUntil(() =>
		{
			// Any victim investigating the room at any frame counts, even if it has left that
			// state by the time the lamp is on.
			investigated |= UnityEngine.Object.FindObjectsOfType(typeof(Victim)).Cast<Victim>().Any(v => State(v) == "AIState_InvestigateRoom");
			return Play.Lamp("principal office").IsOn;
		}, 30f));
		Assert.True(investigated);
		Switch officeSwitch = Play.Lamp("principal office").GetComponentInChildren<Switch>();
		// The lamp was turned back on by a victim, not by GhostFace.
		Assert.NotNull(officeSwitch.GetSwitchOperator().GetComponent<Victim>());
	}

	[Fact]
	public void SeeingGhostFaceTerrifiesAVictimThatScreamsAndFleesAndItsFearRingShowsIt()
	{
		Play.StartPlaying(2);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
		Assert.Equal(Fear.FearState.normal, jock.GetFear().GetFearState());

		// GhostFace walks into the office, where the jock faces
		Play.Do(Play.TapAt(new Vector3(2f, 0f, 4f)));
		Assert.True(Play.RunUntil(() => jock.GetFear().GetFearState() == Fear.FearState.terrified, 5f));
		// A frame's time for the fear to turn into fleeing.
		Play.Do("wait 0.1");
		Assert.Equal("AIState_Flee", State(jock));
		Assert.True(jock.GetNumTimesScreamed() >= 1);
		// the nerd next door hears the scream before he sees anything
		Assert.IsType<SoundSource_Scream>(nerd.GetHearing().GetSoundSource());

		// the ring under GhostFace's target shows its fear
		FearRing ring = (FearRing)typeof(Victim).GetField("fearRing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(jock);
		Play.GhostFace.SetTargetVictim(jock);
		UnityPlayer.Frame();
		// The ring takes the terrified colour at full opacity once the jock is the target.
		Assert.Equal(ring.terrifiedColor.r, ring.renderer.material.color.r);
		Assert.Equal(ring.terrifiedColor.g, ring.renderer.material.color.g);
		Assert.Equal(1f, ring.renderer.material.color.a);
		// The target is cleared again, having been set only for this check.
		Play.GhostFace.SetTargetVictim(null);
	}

	[Fact]
	public void AFrightenedVictimSticksToTheCopInItsRoom()
	{
		Cop cop = CopAfterAKill();
		// Time.timeScale is 0 while the game is stopped, so the test waits for patrol with time
		// running.
		Assert.True(Play.RunUntil(() => State(cop) == "AIState_CopPatrol" && Time.timeScale > 0f, 5f));

		// the cheerleader walks into the corridor by the cop and is frightened there
		Victim follower = Play.VictimOfType(Victim.VictimType.Cheerleader);
		// 1.5 m east of the cop, in the same room.
		follower.transform.position = cop.transform.position + new Vector3(1.5f, 0f, 0f);
		follower.GetFear().SetSeenGhostFace();
		Assert.True(Play.RunUntil(() => State(follower) == "AIState_StickToFriend", 3f));
		Assert.Equal(Fear.FearState.terrified, follower.GetFear().GetFearState());
		Assert.Same(cop, follower.GetFriends().GetFriendToBeFollowed());
		Assert.Same(follower, cop.GetFriends().GetFirstFriendFollowing());
		Assert.Same(cop.GetCurrentRoom(), follower.GetCurrentRoom());
	}

	[Fact]
	public void ThePhoneCallRingsThePhoneAndTheNearestVictimAnswersIt()
	{
		Play.StartPlaying(1);
		Play.Do("tap 453 251", "wait 2.5");
		GameObject phone = GameObject.FindGameObjectWithTag("phone");
		Victim nearest = UnityEngine.Object.FindObjectsOfType(typeof(Victim)).Cast<Victim>()
			.OrderBy(v => (v.transform.position - phone.transform.position).sqrMagnitude).First();

		// the HUD's phone widget lights up once the phone is in view; a tap on it makes the call
		Assert.True(Play.RunUntil(() => Play.Shows("HUD/Skills/icon_Phone"), 5f));
		// The phone widget's place on screen.
		Play.Do("tap 895 490", "wait 0.1");
		Assert.Equal("AIState_AnswerCallFromGhostFace", State(nearest));
		Assert.True(Play.RunUntil(() => IsRinging(phone), 2f));

		Assert.True(Play.RunUntil(() => !IsRinging(phone), 10f));
		Assert.True(FlatDistance(nearest.transform.position, phone.transform.position) < 1f);
		// Right after the call the victim is still calm.
		Assert.Equal(Fear.FearState.normal, nearest.GetFear().GetFearState());
		// what the caller said sinks in once the victim hangs up
		Assert.True(Play.RunUntil(() => nearest.GetFear().GetFearState() == Fear.FearState.terrified, 8f));
	}

	[Fact]
	public void AfterAKillACopPatrolsChasesAndShootsGhostFaceDead()
	{
		Play.StartPlaying(1);
		Play.Do(Play.TapAt(new Vector3(-3f, 0f, -2.8f)));
		Play.Do("wait 3");
		Play.Do(Play.TapAt(new Vector3(-7.5f, 0f, -4.4f)));
		Play.Do("wait 4");
		// No cop before the kill.
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Cop)));
		Play.Kill(Play.VictimOfType(Victim.VictimType.MaleNerd));

		Assert.True(Play.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(Cop)) != null, 6f));
		Cop cop = (Cop)UnityEngine.Object.FindObjectOfType(typeof(Cop));
		// The cop appears within half a metre of (0, -3.5).
		Assert.True(FlatDistance(cop.transform.position, new Vector3(0f, 0f, -3.5f)) < 0.5f);
		Assert.True(Play.RunUntil(() => State(cop) == "AIState_CopPatrol" && Time.timeScale > 0f, 5f));

		// wherever its patrol would lead, the cop is put in the corridor facing GhostFace, beyond its shooting range
		cop.transform.position = new Vector3(-1.5f, cop.transform.position.y, -3.5f);
		cop.transform.rotation = Quaternion.LookRotation(new Vector3(-1f, 0f, 0f));
		Assert.True(Play.RunUntil(() => State(cop) == "AIState_CopChaseGF", 1f));
		Assert.True(Play.RunUntil(() => State(cop) == "AIState_CopShootAtGF", 5f));
		// close up the shots that can kill seldom miss: GhostFace steps in front of the gun
		Play.GhostFace.transform.position = cop.transform.position + cop.transform.forward * 1.5f;
		Assert.True(Play.RunUntil(() => Play.GhostFace.IsDead(), 10f));
		Assert.True(cop.GetNumTimesFiredGun() > 0);
		Play.Do("wait 3");
		Assert.True(Play.Shows("Game Over"));
	}

	// ---- the rules the jobs rest on

	[Fact]
	public void ACopPullsItsGunAsFastEachTimeItGoesToShoot()
	{
		Cop cop = CopAfterAKill();
		AnimationState pullGun = cop.GetComponentInChildren<Animation>()["Pull_Gun"];
		for (int i = 0; i < 2; i++)
		{
			// Reset to DoNothing each time, so both passes enter the shooting state afresh.
			cop.GetStateMachine().ForceToDoNothing();
			cop.GetStateMachine().ChangeToState_CopShootAtGF();
			Assert.Equal("AIState_CopShootAtGF", State(cop));
			// The second entry must not leave the speed the first one set any different.
			Assert.Equal(2f, pullGun.speed);
		}
	}

	[Fact]
	public void TheStateMachineSwitchesByPriorityAndInterruptibility()
	{
		Play.StartPlaying(1);
		Victim victim = Play.VictimOfType(Victim.VictimType.Jock);
		Victim other = Play.VictimOfType(Victim.VictimType.Cheerleader);
		VictimStateMachine machine = victim.GetStateMachine();
		Assert.Equal("AIState_Idle", State(victim));

		// Idle can be interrupted by anything; Flee (3) cannot be, until it has arrived
		machine.ChangeToState_Flee();
		Assert.Equal("AIState_Flee", State(victim));
		machine.ChangeToState_Idle();
		machine.ChangeToState_InvestigateSound();
		Assert.Equal("AIState_Flee", State(victim));

		// asking for the running state does not start it again
		object flee = CurrentState(victim);
		Vector3 target = victim.GetMoveTarget();
		machine.ChangeToState_Flee();
		Assert.Same(flee, CurrentState(victim));
		// The same state and the same target, so the state was not entered again.
		Assert.Equal(target, victim.GetMoveTarget());

		// a higher priority wins: StickToFriend (4) over Flee, and it is left only through its Exit
		victim.GetFriends().SetFriendToBeFollowed(other);
		// Both sides of the pair are set by hand.
		other.GetFriends().AddFollowingFriend(victim);
		machine.ChangeToState_StickToFriend();
		Assert.Equal("AIState_StickToFriend", State(victim));
		machine.ChangeToState_Flee();
		Assert.Equal("AIState_StickToFriend", State(victim));

		// ForceToDoNothing switches at once and still calls the current state's Exit
		machine.ForceToDoNothing();
		Assert.Equal("AIState_DoNothing", State(victim));
		// Exit has undone both sides of the pair.
		Assert.Null(victim.GetFriends().GetFriendToBeFollowed());
		Assert.False(other.GetFriends().IsBeingFollowed());

		// a new TurnLightOn asked for while one runs is not taken
		victim.SetLampRequiringInvestigation(Play.Lamp("class room").gameObject);
		// GhostFace switches the class room lamp off, so the victim has a lamp to turn back on.
		Play.Lamp("class room").GetComponentInChildren<Switch>().ToggleOnOff(Play.GhostFace.gameObject);
		machine.ChangeToState_TurnLightOn(new FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn());
		object turnLightOn = CurrentState(victim);
		Assert.Equal("AIState_TurnLightOn", turnLightOn.GetType().Name);
		machine.ChangeToState_TurnLightOn(new FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn());
		Assert.Same(turnLightOn, CurrentState(victim));

		// a victim GhostFace is killing does nothing else
		victim.SetIsGhostFaceAttemptingToKill(true);
		machine.ChangeToState_Flee();
		Assert.Equal("AIState_DoNothing", State(victim));
		// Put back so the victim can leave DoNothing again.
		victim.SetIsGhostFaceAttemptingToKill(false);
	}

	[Fact]
	public void FearRisesAtOnceAndCoolsDownWhileCopsStayCalm()
	{
		Play.StartPlaying(1);
		Victim victim = Play.VictimOfType(Victim.VictimType.Jock);
		// With its AI stopped, only the calls below change its fear.
		victim.StopAI();
		Play.Do(Play.TapAt(new Vector3(-3f, 0f, -2.8f)));
		Fear fear = victim.GetFear();
		Assert.Equal(Fear.FearState.normal, fear.GetFearState());

		fear.SetHasNoticedLightTurnedOffSinceLastTimeVisited();
		// Noticing the light off alone does not raise fear.
		Assert.Equal(Fear.FearState.normal, fear.GetFearState());
		fear.SetSeenCorpse();
		Assert.Equal(Fear.FearState.terrified, fear.GetFearState());
		Assert.True(fear.HasJustBeenFrightened);
		fear.SetSeenGhostFace();
		Assert.Equal(Fear.FearState.terrified, fear.GetFearState());

		// Terrified lasts between 5.5 and 6.5 s after the last fright.
		Play.Do("wait 5.5");
		Assert.Equal(Fear.FearState.terrified, fear.GetFearState());
		Play.Do("wait 1");
		Assert.Equal(Fear.FearState.normal, fear.GetFearState());

		// turning the light back on after seeing it go off calms a victim down
		fear.SetSeenLightTurnOff();
		new FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn().Apply(victim);
		Assert.Equal(Fear.FearState.normal, fear.GetFearState());

		Play.Kill(Play.VictimOfType(Victim.VictimType.MaleNerd));
		Assert.True(Play.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(Cop)) != null, 6f));
		Cop cop = (Cop)UnityEngine.Object.FindObjectOfType(typeof(Cop));
		cop.GetFear().SetBumpedIntoGhostFace();
		// A cop bumping into GhostFace stays calm and is not counted as just frightened.
		Assert.Equal(Fear.FearState.normal, cop.GetFear().GetFearState());
		Assert.False(cop.GetFear().HasJustBeenFrightened);
	}

	[Fact]
	public void VisionSeesInAHalfCircleAheadAndNotThroughWalls()
	{
		Play.StartPlaying(1);
		Victim victim = Play.VictimOfType(Victim.VictimType.MaleNerd);
		victim.StopAI();
		Vision vision = victim.GetVision();
		Vector3 at = victim.transform.position;
		Vector3 ahead = victim.transform.forward;
		// The horizontal at right angles to ahead: with ahead along +z, this is +x.
		Vector3 side = Vector3.Cross(Vector3.up, ahead);
		Assert.True(vision.IsPositionInFOV(at + ahead * 3f));
		// Three metres to the side and only 0.1 ahead is still inside the half circle.
		Assert.True(vision.IsPositionInFOV(at + side * 3f + ahead * 0.1f));
		Assert.False(vision.IsPositionInFOV(at - ahead * 3f));

		// in the office: its own switch is in sight, the class room's is behind a wall
		victim.transform.position = new Vector3(2.5f, 0f, 0f);
		Assert.True(vision.HasLOSToGameObject(Play.Lamp("principal office").GetComponentInChildren<Switch>().gameObject));
		Assert.False(vision.HasLOSToGameObject(Play.Lamp("class room").GetComponentInChildren<Switch>().gameObject));
		// GhostFace in the corridor is seen through the doorway only
		Assert.False(vision.HasLOSToGameObject(Play.GhostFace.gameObject));
		victim.transform.position = new Vector3(0f, 0f, 1f);
		Assert.True(vision.HasLOSToGameObject(Play.GhostFace.gameObject));
	}

	[Fact]
	public void SoundsAreHeardInTheirRoomOrWithinTheirRangeUntilTheyEnd()
	{
		Play.StartPlaying(1);
		Victim cheerleader = Play.VictimOfType(Victim.VictimType.Cheerleader);	// class room, (-4, -0.5)
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);					// class room, (-7.5, 3.5)
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);				// office, (2, -0.5)
		// Stopped, so nobody moves out of range while the sounds are checked.
		cheerleader.StopAI();
		jock.StopAI();
		nerd.StopAI();

		// a scream: the whole room and 8 m around; not the screamer
		Sound.AddScreamSound(jock);
		Assert.True(cheerleader.GetHearing().CanHearSomething());
		Assert.False(jock.GetHearing().CanHearSomething());
		// The nerd is about 10.3 m from the jock, beyond the scream's 8 m, and in another room.
		Assert.False(nerd.GetHearing().CanHearSomething());
		Play.Do("wait 2.5");
		// The scream has ended within 2.5 s.
		Assert.False(cheerleader.GetHearing().CanHearSomething());

		// running footsteps: GhostFace's room (the corridor) and 3 m around
		Play.GhostFace.transform.position = new Vector3(2f, 0f, -2.8f);
		Sound.AddRunningFootstepsSound(Play.GhostFace);
		// The nerd is 2.3 m away, inside 3 m. The cheerleader is 6.4 m away and in the class room.
		Assert.True(nerd.GetHearing().CanHearSomething());
		Assert.False(cheerleader.GetHearing().CanHearSomething());
		Assert.Equal(new Vector3(2f, 0f, -2.8f), nerd.GetHearing().GetPositionOfLatestSoundHeard());
	}

	[Fact]
	public void VictimsRememberLampsAndCorpses()
	{
		Play.StartPlaying(1);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);			// class room
		Victim cheerleader = Play.VictimOfType(Victim.VictimType.Cheerleader);	// class room, facing the jock's corner
		Switch classSwitch = Play.Lamp("class room").GetComponentInChildren<Switch>();
		Switch officeSwitch = Play.Lamp("principal office").GetComponentInChildren<Switch>();
		jock.StopAI();
		cheerleader.StopAI();
		// From the start the jock knows the class room switch as on, and the office one not at
		// all.
		Assert.True(jock.GetMemory().IsSwitchInMemory(classSwitch));
		Assert.True(jock.GetMemory().GetRememberedSwitchState(classSwitch));
		Assert.False(jock.GetMemory().IsSwitchInMemory(officeSwitch));

		// a lamp switched off in sight is remembered off
		classSwitch.ToggleOnOff(Play.GhostFace.gameObject);
		Assert.False(jock.GetMemory().GetRememberedSwitchState(classSwitch));
		// Switched back on, so the lamp plays no part in what follows.
		classSwitch.ToggleOnOff(Play.GhostFace.gameObject);

		// the corpse frightens those who see it fall, once
		Play.Do("wait 6.5");
		Assert.Equal(Fear.FearState.normal, cheerleader.GetFear().GetFearState());
		Play.Kill(jock);
		Assert.True(Play.RunUntil(() => cheerleader.GetMemory().HasSeenDeadVictimBefore(jock), 4f));
		Assert.Equal(Fear.FearState.terrified, cheerleader.GetFear().GetFearState());
		Play.Do("wait 6.5");
		Assert.Equal(Fear.FearState.normal, cheerleader.GetFear().GetFearState());
		cheerleader.SendMessage("ReactToAnyCorpseFoundInRoom");
		// A second look at the same corpse frightens no more.
		Assert.Equal(Fear.FearState.normal, cheerleader.GetFear().GetFearState());
	}

	[Fact]
	public void AVictimWithoutACharacterControllerWalksByItsTransformAndStops()
	{
		Play.StartPlaying(1);
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
		AIFollow follow = nerd.GetFollow();
		// The private controller field is cleared by reflection.
		typeof(AIFollow).GetField("controller", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, null);
		Vector3 before = nerd.transform.position;
		nerd.MoveToTarget(new Vector3(-1f, 0f, 3.5f));
		Play.Do("wait 1");
		Assert.True(FlatDistance(before, nerd.transform.position) > 0.5f);
		follow.ForceStop();
		// Neither the walk nor the stop logged an exception.
		Assert.DoesNotContain(Play.Log, line => line.Contains("Exception"));
	}

	[Fact]
	public void APathPassesNearGhostFaceOnItsLastLegToo()
	{
		Play.StartPlaying(1);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);	// class room
		AIFollow follow = jock.GetFollow();
		jock.MoveToTarget(new Vector3(2f, 0f, 4f));					// in the office, through the corridor
		// The path needs at least two waypoints for it to have a last leg.
		Assert.True(Play.RunUntil(() => follow.GetNumWaypointsRemaining() >= 2, 1f));
		int last = follow.GetNumWaypointsRemaining() - 1;
		// The midpoint of the path's last leg.
		Vector3 lastLeg = (follow.GetFutureWaypoint(last - 1) + follow.GetFutureWaypoint(last)) * 0.5f;
		// A corner of the class room well off the path.
		Play.GhostFace.transform.position = new Vector3(-8.5f, 0f, 4.5f);
		Assert.False(follow.DoesFuturePathPassNearGhostFace());
		Play.GhostFace.transform.position = new Vector3(lastLeg.x, 0f, lastLeg.z);
		Assert.True(follow.DoesFuturePathPassNearGhostFace());
	}

	[Fact]
	public void AFleeingVictimThatCanReachNoRoomGivesUpAfterAWhile()
	{
		Play.StartPlaying(1);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);
		jock.GetStateMachine().ChangeToState_Flee();
		int start = Time.frameCount;
		// every path it asks for fails: once no room is left to try, it stays trapped for a grace period, then fails
		Assert.True(Play.RunUntil(() => { jock.PathError(); return State(jock) != "AIState_Flee"; }, 6f));
		// More than 60 frames, which is 2 s at the 30 frames a second RunUntil counts.
		Assert.True(Time.frameCount - start > 60);
	}

	[Fact]
	public void UnstickingWithFearStartlesTheFriendFollowedAndTheFollowers()
	{
		Play.StartPlaying(1);
		Victim jock = Play.VictimOfType(Victim.VictimType.Jock);
		Victim cheerleader = Play.VictimOfType(Victim.VictimType.Cheerleader);
		Victim nerd = Play.VictimOfType(Victim.VictimType.MaleNerd);
		Friends friends = jock.GetFriends();

		friends.SetFriendToBeFollowed(cheerleader);
		friends.AddFollowingFriend(nerd);
		// A follower added twice counts once.
		friends.AddFollowingFriend(nerd);
		Assert.True(friends.IsFollowingAFriend());
		Assert.Equal(1, friends.GetNumFriendsFollowing());

		friends.UnStickWithFear();
		Assert.False(friends.IsFollowingAFriend());
		Assert.False(friends.IsBeingFollowed());
		Assert.True(cheerleader.GetFear().HasJustBeenFrightened);
		Assert.True(nerd.GetFear().HasJustBeenFrightened);
	}
}
