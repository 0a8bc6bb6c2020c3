/*
 * Static queries over scene objects tagged "room" and "lamp", gathered once in Awake, plus victims
 * registered through AddVictim. Random room picks redraw indices until one passes a filter. All
 * containment tests use collider bounding boxes, so every query needs Awake to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomQueries : MonoBehaviour 
{

	private static GameObject[] rooms = null;
	private static GameObject[] lamps = null;
	
	private static ArrayList victims = null; 

	private static List<Room> roomList;
	
	void Awake () 
	{		
		rooms = GameObject.FindGameObjectsWithTag("room");
		lamps = GameObject.FindGameObjectsWithTag("lamp");
		
		victims = new ArrayList();
		roomList = new List<Room>();
	}
		
	void Update () 
	{
		
	}
	
	public static void AddVictim(Victim victim)
	{
		victims.Add(victim);
	}
	
	public static void AddRoom(Room room)
	{
		roomList.Add(room);
	}

	public static int GetRandomRoomIndex()
	{
		// The integer overload of Random.Range excludes its upper bound, giving 0 to rooms.Length
		// - 1.
		return Random.Range(0, rooms.Length);
	}
	
	public static Vector3 GetRandomPositionInRandomRoom()
	{
		int i = GetRandomRoomIndex();
		return GetRandomPositionInRoom(rooms[i].GetComponent<Collider>());
	}
	
	/// <summary>
	/// Redraws until some other room comes up, so at least one other room must exist for the loop
	/// to end.
	/// </summary>
	public static Vector3 GetRandomPositionInRandomOtherRoom(Collider roomToExclude)
	{
		Collider r = null;
		while(r == null)
		{
			int i = GetRandomRoomIndex();
			if(rooms[i].GetComponent<Collider>() != roomToExclude)
			{
				r = rooms[i].GetComponent<Collider>();
			}
		}
		return GetRandomPositionInRoom(r);
	}
	
	/// <summary>
	/// Filters on the Room component's roomName, so at least one room must have a name other than
	/// "corridor".
	/// </summary>
	public static Vector3 GetRandomPositionInRandomRoomExcludingCorridors()
	{
		Collider r = null;
		while(r == null)
		{
			int i = GetRandomRoomIndex();
			if(rooms[i].GetComponent<Room>().roomName != "corridor")
			{
				r = rooms[i].GetComponent<Collider>();
			}
		}
		return GetRandomPositionInRoom(r);
	}
	
	public static Vector3 GetRandomPositionInRandomOtherRoomExcludingCorridors(Collider roomToExclude)
	{
		Collider r = null;
		while(r == null)
		{
			int i = GetRandomRoomIndex();
			if(rooms[i].GetComponent<Collider>() != roomToExclude && rooms[i].GetComponent<Room>().roomName != "corridor")
			{
				r = rooms[i].GetComponent<Collider>();
			}
		}
		return GetRandomPositionInRoom(r);
	}
	
	/// <summary>
	/// Picks uniform x and z inside the bounds; y is always 0.
	/// </summary>
	public static Vector3 GetRandomPositionInRoom(Collider roomCollider)
	{
		return new Vector3(Random.Range(roomCollider.bounds.min.x, roomCollider.bounds.max.x), 0.0f,  Random.Range(roomCollider.bounds.min.z, roomCollider.bounds.max.z));
	}
	
	public static bool IsPositionInRoom(Vector3 position, GameObject room)
	{
		return room.collider.bounds.Contains(position);		
	}

	/// <summary>
	/// Returns the first match in tag-search order, or null when no room's bounds contain the
	/// position.
	/// </summary>
	public static Collider GetRoomPositionIsIn(Vector3 position)
	{
		foreach (GameObject room in rooms)
		{
			if(room.collider.bounds.Contains(position))
			{
				return room.collider;	
			}	
		}

		return null;
	}
	
	/// <summary>
	/// Returns living victims whose position lies in the bounds, whichever Room they registered
	/// with. GetCorpsesInRoom applies the same test to dead ones.
	/// </summary>
	public static ArrayList GetVictimsInRoom(Collider room)
	{
		ArrayList returnedVictims = new ArrayList();
		
		foreach (Victim victim in victims)
		{
			if(!victim.GetFear().IsDead())
			{
				if(room.bounds.Contains(victim.transform.position))
				{
					returnedVictims.Add(victim);
				}
			}
		}
				
		return returnedVictims;
	}
	
	public static ArrayList GetCorpsesInRoom(Collider room)
	{
		ArrayList returnedVictims = new ArrayList();
		
		foreach (Victim victim in victims)
		{
			if(victim.GetFear().IsDead())
			{
				if(room.bounds.Contains(victim.transform.position))
				{
					returnedVictims.Add(victim);
				}
			}
		}
		
		return returnedVictims;
	}
	
	public static ArrayList GetLampsInRoom(Collider room)
	{
		ArrayList returnedLamps = new ArrayList();
		
		if(room != null)
		{
		foreach (GameObject lamp in lamps)
		{
			if(room.bounds.Contains(lamp.transform.position))
			{
				returnedLamps.Add(lamp);
			}
		}
		}
		else
		{
		}	
		
		return returnedLamps;
	}
	
		
	/// <summary>
	/// A lamp qualifies when it lies inside the room's bounds and its own collider's bounds contain
	/// the position. A null room gives null.
	/// </summary>
	public static GameObject GetLampThatLightsPositionInRoom(Collider room, Vector3 position)
	{
		if(room != null)
		{
			foreach (GameObject lamp in lamps)
			{
				if(room.bounds.Contains(lamp.transform.position))
				{
					if(lamp.collider.bounds.Contains(position))
					{
						return lamp;
					}
				}
			}
		}
		else
		{
		}	
		
		return null;

	}
	
	/// <summary>
	/// Returns the first lamp in array order that lies inside the room and whose LampState reports
	/// IsOff. The position takes no part in the choice.
	/// </summary>
	public static GameObject GetLampClosestToPositionThatIsOff(Collider room, Vector3 position)
	{
		if(room != null)
		{
			foreach (GameObject lamp in lamps)
			{
				if(room.bounds.Contains(lamp.transform.position))
				{
					LampState lampState = lamp.gameObject.GetComponent<LampState>();
					if(lampState.IsOff)
					{
						return lamp;
					}
				}
			}
	     }
		 else
		 {
		 }	
		
		return null;

	}
}
