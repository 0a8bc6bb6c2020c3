/*
 * Tracks whether the ghost is lit. It counts as lit when some switched-on LampState lies within
 * the bounds of the room collider the ghost is in, and the ghost is not invisible. The first
 * Update registers this as a switch listener, finds the starting room and caches the lamps; every
 * Update then recomputes the lit state. Switch changes whose position has a clear ray to the ghost
 * also trigger a recompute, and OnTriggerEnter keeps the current room up to date.
 */
using UnityEngine;

public class Visibility : MonoBehaviour, ISwitchListener
{
	public LayerMask rayCastLayerMask;

	private bool isLit;
	private bool isInvisible;	

	private Collider currentRoom;
	private Room room;

	bool isInitialized;

	Object[] lamps;
	
	public bool IsLit()
	{
		// Invisibility overrides light, so an invisible ghost never reports lit.
		return isLit && !isInvisible;
	}
	
	public bool Invisible
	{
		get
		{
			return isInvisible;
		}
		
		set
		{
			isInvisible = value;
		}
	}

	private void Awake()
	{
		isInitialized = false;
		// Unity runs every Awake before any Update, so this clear happens before Initialize
		// attaches listeners in Update.
		SwitchListeners.Clear();
	}

	private void Initialize()
	{
		SwitchListeners.Attach(this);
		
		currentRoom = RoomQueries.GetRoomPositionIsIn(transform.position);

		// Lamps are cached once, so lamps created later are not considered.
		lamps = GameObject.FindObjectsOfType (typeof(LampState) );
		DetermineVisibility();
		isInitialized = true;
	}

	private void DetermineVisibility()
	{
		isLit = false;

		if(isInvisible)
		{
			return;
		}

		foreach(LampState lamp in lamps)
		{
			if(lamp.IsOn == false)
			{
				continue;
			}

			// Bounds is an axis-aligned box, so a lamp inside that box counts even if it is
			// outside the collider's actual shape.
			if(currentRoom.bounds.Contains(lamp.transform.position))
			{
				isLit = true;
			}
		}
	}

	public bool DoesRayFromPositionHitGhostFace(Vector3 sourcePos)
	{
		Vector3 targetPos = transform.position;
		// Aims half a unit above the ghost's pivot.
		targetPos.y += 0.5f;

		Ray ray = new Ray(sourcePos, targetPos - sourcePos);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, 3000, rayCastLayerMask.value))
		{
			// Only a first hit tagged "Player" counts; a ray blocked by anything else returns
			// false.
			if (raycastHit.collider.gameObject.tag == "Player")
			{
				return true;
			}
		}

		return false;
	}

	public void OnSwitchStateChange(Switch theSwitch)
	{
		// Only check for lampstate swithces, thus no other switches in the scene must have influence
		// on the visibility of the ghostface
		if (DoesRayFromPositionHitGhostFace(theSwitch.gameObject.transform.position))
		{
			// then we should base our lit state on the lampstate
			var attachedType = theSwitch.GetAttachedObject().GetType();
			if (attachedType == typeof(LampState))
			{
				DetermineVisibility();
			}
			else if (attachedType == typeof(MotionSensor))
			{
			}
		}
	}

	private void Update()
	{
		if(!isInitialized)
		{
			Initialize();
		}

		DetermineVisibility();
	}

	public void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("room"))
		{
			currentRoom = collider;

			room = collider.gameObject.GetComponent<Room>();
			if (room != null)
			{
				// The Room component's own collider is preferred over the trigger that was
				// entered.
				currentRoom = room.collider;
			}
		}
	}

	public void OnTriggerExit(Collider collider)
	{
		return;
	}

	public Collider GetCurrentRoom()
	{
		return currentRoom;
	}
}
