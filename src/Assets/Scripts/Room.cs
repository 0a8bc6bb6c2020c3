/*
 * Registers the room with RoomQueries and answers containment using its collider's bounding box.
 * Victims are listed without duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Room : MonoBehaviour 
{
	public string roomName = "unnamed";
	
	private List<Victim> victimsInRoom; 
	private List<LampState> lampsInRoom;
	
	void Awake () 
	{
		victimsInRoom = new List<Victim>();
		lampsInRoom = new List<LampState>();
	}
	
	public void  Start () 
	{    
    	// Needs RoomQueries.Awake to have created its list; Unity runs Awake on scene objects
    	// before any Start.
    	RoomQueries.AddRoom(this);
	}
	
	
	void Update () 
	{
	
	}
	
	public bool IsPositionInside(Vector3 position)
	{
		
		return collider.bounds.Contains(position);
	}
		
	public void AddVictim (Victim victim)
	{
		if (!victimsInRoom.Contains(victim))
		{
			victimsInRoom.Add(victim);
		}
	}
	
	public void RemoveVictim (Victim victim)
	{
		victimsInRoom.Remove(victim);
	}
	
}
