/*
 * Keeps one character's memory: the last known state of each switch, the dead victims it has
 * already seen, whether it found the phone line cut, the last room it investigated, and the room
 * where it last turned a light on. Awake builds the collections and finds the Victim on the same
 * object, whose current room the light check reads; Update ages the light memory each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Memory : MonoBehaviour {

    Dictionary<Switch, bool> lastRememberedSwitchState;
	List<Victim> deadVictimsSeen;

	bool hasDiscoveredThatPhoneLineIsCut;

	public bool HasDiscoveredThatPhoneLineIsCut()
	{
		return this.hasDiscoveredThatPhoneLineIsCut;
	}

	public void SetDiscoveredThatPhoneLineIsCut()
	{
		this.hasDiscoveredThatPhoneLineIsCut = true;
	}

	Collider lastRoomSwitchedLightOn;
	float timeSinceSwitchedLightOn;

	/// <summary>
	/// The remembering window for the light check: with 5 seconds, a light switched on 3 seconds
	/// ago still counts, one switched on 6 seconds ago does not.
	/// </summary>
	float howLongCanRememberSwitchingLightOnInSecs = 5.0f;

	Collider lastRoomInvestigated;

	Victim victim;

	public void SetLastRoomInvestigated(Collider room)
	{
		this.lastRoomInvestigated = room;
	}

	public Collider GetLastRoomInvestigated()
	{
		return lastRoomInvestigated;
	}

    public void Awake()
    {
        lastRememberedSwitchState = new Dictionary<Switch, bool>();
		this.deadVictimsSeen = new List<Victim>();

		this.hasDiscoveredThatPhoneLineIsCut = false;

		this.lastRoomSwitchedLightOn = null;
		this.timeSinceSwitchedLightOn = 0;

		this.lastRoomInvestigated = null;

		this.victim = GetComponent<Victim>();
    }
	public void Update()
	{
		timeSinceSwitchedLightOn += Time.deltaTime;
	}

	public void RememberTurningLightOnInRoom(Collider roomWithLight)
	{
		this.lastRoomSwitchedLightOn = roomWithLight;
		// Resetting the timer restarts the window, even when the same room is remembered again.
		this.timeSinceSwitchedLightOn = 0;
	}

	public bool HasRecentlySwitchedLightInCurrentRoomOn()
	{
		// Leaving the room makes this false at once, whatever the timer says.
		if (lastRoomSwitchedLightOn == victim.GetCurrentRoom())
		{
			return (timeSinceSwitchedLightOn < howLongCanRememberSwitchingLightOnInSecs);
		}
		else
		{
			return false;
		}
	}

    public bool GetRememberedSwitchState(Switch theSwitch)
    { 
        // The dictionary indexer throws for a switch never remembered, so check IsSwitchInMemory
        // first.
        return lastRememberedSwitchState[theSwitch];
    }

    public bool IsSwitchInMemory(Switch theSwitch)
    {
        return lastRememberedSwitchState.ContainsKey(theSwitch);
    }

    public void RememberStateOfSwitch(Switch theSwitch, bool state)
    {
        if (lastRememberedSwitchState.ContainsKey(theSwitch))
        {
            lastRememberedSwitchState[theSwitch] = state;
        }
        else
        {
            lastRememberedSwitchState.Add(theSwitch, state);
        }
    }

	public void RememberDeadVictim(Victim victim)
	{
		// Skipping known victims keeps each one in the list once.
		if (!HasSeenDeadVictimBefore(victim))
		{
			this.deadVictimsSeen.Add(victim);
		}
	}

	public bool HasSeenDeadVictimBefore(Victim victim)
	{
		return deadVictimsSeen.Contains(victim);
	}

	public void OnDrawGizmos()
	{
	}
}
