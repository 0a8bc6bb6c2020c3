using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves the object along the waypoint array handed to PathComplete. Under Command.Walk it steers
/// toward the current waypoint each frame; under Stay it holds still. Stuck detection compares the
/// time since the last waypoint against a distance/speed estimate.
/// </summary>
public class AIFollow : MonoBehaviour
{
	public float speed;					// the higher this is, the faster the victim will move
	public float rotationSpeed = 5f;	// the higher this is, the faster the victim will turn to face new directions
	public enum Command { Stay=0, Walk=1 };
	private Command command;
	public Transform target;
	
	private CharacterController controller;
	private AnimController animator;
	private Seeker seeker;				// only used if this victim is using the A* Pathfinding Project

	private SteerForPoint steer;

	// estimate of how long it will take for the victim to reach the next waypoint 
	private float estimatedTimeToReachNextWaypoint;		

	// how long it has actually been since the last waypoint was reached
	private float timeTakenToReachNextWaypoint;
	
	// check every x seconds if the victim is stuck and tries to recover
	public float howLongToWaitBeforeDecidingThatWeAreStuck = 0.5f;	
	
	private bool hasReachedTarget;
	private bool isPaused;
	private Vector3 waypointPosition;
	public float pickNextWaypointDistance = 3f;
	private Vector3[] waypoints;
	private int curWaypoint;
	
	// what is currently our direct move target
	// this one is used for debugging, not for actual movement
	private Vector3 currentMoveTarget;
	
	private float maxStop = 0.2f; // how close to the target will be considerered to have reached the target
	
	// how often the victim will search for a new path to the target (in seconds)
	private bool canSearchAgain = true;
	public float SearchWaypointFrequency = 0.2f;	

	public static bool useMatsPathSmoothing = true;
	
	
	// used for debugging behaviour
	public Vector3 GetCurrentMoveTarget()
	{
		return this.currentMoveTarget;
	}
	
	public void SetCurrentMoveTarget(Vector3 target)
	{
		currentMoveTarget = target;
	}
	
	public IEnumerator Start () {
		
		isPaused = false;
		waypointPosition = transform.position;
		command = Command.Stay;
		
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		
		animator = GetComponentInChildren<AnimController>();
		
		steer = GetComponent<SteerForPoint>();
		
		// if this AI isn't using the A* Pathfinding, then we don't need to do its setup now
		seeker = GetComponent(typeof(Seeker)) as Seeker;
		
		// The random delay is to prevent all victims from doing their 
		// setup on the same frame when they get spawned.
		yield return new WaitForSeconds(Random.value * 0.5f);
	}
	
	public void Update () 
	{
		// Paused victims never report stuck: the timer is cleared here each frame, and IsStuck
		// returns false while paused.
		if (isPaused)
		{
			timeTakenToReachNextWaypoint = 0;
		}
		
		if (command != Command.Stay)
		{
			timeTakenToReachNextWaypoint += Time.deltaTime;
		}
		
		UpdateNextWaypoint();
		
		if (!isPaused && (command == Command.Walk))
		{
			MoveTowards(waypointPosition);
		}
	}

	/// <summary>
	/// Expects at least one point, since waypoints[0] is read below. Smoothing must run before
	/// curWaypoint is reset, because it replaces the array.
	/// </summary>
	public void PathComplete(Vector3[] newPoints)
	{
		hasReachedTarget = false;
		canSearchAgain = true;
		waypoints = newPoints;
		if (useMatsPathSmoothing)
		{
			SmoothPath();
		}
		curWaypoint = 0;
		currentMoveTarget = waypoints[curWaypoint];
		// Walk must be set before UpdateNextWaypoint, which does nothing under Stay.
		command = Command.Walk;
		UpdateNextWaypoint();
		CalculateEstimatedTimeToNextWaypoint();
		timeTakenToReachNextWaypoint = 0;
	}
	
	public int GetNumWaypointsRemaining()
	{
		if (waypoints == null)
		{
			return 0;	
		}
		else
		{
			// Counts the current waypoint too: 5 waypoints at index 2 leaves 3.
			return waypoints.Length - curWaypoint;
		}
	}
	
	public Vector3 GetCurrentWaypoint()
	{
		// Requires a path; after ForceStop waypoints is null and this throws.
		return waypoints[curWaypoint];
	}
	
	/// <summary>
	/// The index is clamped to the last waypoint. Vector3.zero means "no path" and cannot be told
	/// apart from a real waypoint at the origin.
	/// </summary>
	public Vector3 GetFutureWaypoint(int howManyToStepAhead)
	{
		if (waypoints != null && waypoints.Length > 0)
		{
			if (curWaypoint + howManyToStepAhead < waypoints.Length)
			{
				return waypoints[curWaypoint + howManyToStepAhead];
			}
			else
			{
				return waypoints[waypoints.Length - 1];
			}
		}
		else
		{
			return Vector3.zero;
		}
	}
	
	public void PathError()
	{
		canSearchAgain = true;
		ForceStop();
	}
	
	public bool HasReachedTarget()
	{
		return hasReachedTarget;
	}
	
	public bool IsStuck()
	{
		if (isPaused) 
		{
			return false;
		}
		// Example: 6 m to the waypoint at speed 3 gives an estimate of 2.4 s, so this reports
		// stuck after 2.9 s.
		if (timeTakenToReachNextWaypoint > estimatedTimeToReachNextWaypoint + howLongToWaitBeforeDecidingThatWeAreStuck)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public float GetCurrentSpeed()
	{
		if (controller != null)
		{
			return controller.velocity.magnitude;
		}
		return 0f;
	}
	
	/// <summary>
	/// Distances are horizontal because the waypoint is lifted to our height. An intermediate
	/// waypoint counts as passed within pickNextWaypointDistance (3 m), but the last one needs
	/// maxStop (0.2 m). At most one waypoint advances per call.
	/// </summary>
	public void UpdateNextWaypoint()
	{
	
		if (waypoints != null && command != Command.Stay)
		{	
			// note: waypoint.y is typically 0
			waypointPosition = waypoints[curWaypoint];
			
			// create a version that is at the same hegith as this victim (so that the victim doesn't tilt back and forth as it moves)
			Vector3 waypointAtMyHeight = waypointPosition;
			waypointAtMyHeight.y = transform.position.y;
		
			
			if (curWaypoint < waypoints.Length - 1)
			{			
				if ((transform.position - waypointAtMyHeight).sqrMagnitude < pickNextWaypointDistance*pickNextWaypointDistance)
				{
					curWaypoint += 1;
					CalculateEstimatedTimeToNextWaypoint();
					timeTakenToReachNextWaypoint = 0;
				}
			}
			else
			{
				if ((transform.position - waypointAtMyHeight).sqrMagnitude < maxStop*maxStop)
				{
					waypointPosition = transform.position;
					hasReachedTarget = true;
					Stop();
				}
			}
			
		}
	}
	
	/// <summary>
	/// Skips waypoints until one lies inside either collider's bounds, but never past the last
	/// waypoint. The estimate and timer are not reset here.
	/// </summary>
	public void AdvancePathUntilInsideCollider(Collider c1, Collider c2)
	{
		if (waypoints != null)
		{
			while ((curWaypoint < waypoints.Length - 1) && (!c1.bounds.Contains(waypoints[curWaypoint])) && (!c2.bounds.Contains(waypoints[curWaypoint])))
			{
				curWaypoint++;	
			}
		}
	}
	
	public void CalculateEstimatedTimeToNextWaypoint()
	{
		float distToNextWaypoint = (transform.position - waypoints[curWaypoint]).magnitude;
		// When speed is 0 the estimate becomes infinity, or NaN at zero distance, and IsStuck then
		// never returns true.
		estimatedTimeToReachNextWaypoint = distToNextWaypoint / speed;
		estimatedTimeToReachNextWaypoint *= 1.2f; 	// give it 20% leeway
	}

	public void ForceStop()
	{
		// With waypoints null, UpdateNextWaypoint and GetFutureWaypoint treat the victim as
		// pathless. hasReachedTarget lets states waiting for arrival proceed.
		waypoints = null;
		hasReachedTarget = true;
		currentMoveTarget = transform.position;
		currentMoveTarget.y=0;
		Stop();
	}
	
	public void SetPaused(bool val)
	{
		isPaused = val;
		if (animator != null)
		{
			// Animation speed is zeroed on both pause and unpause. MoveTowards sets it again when
			// it next runs without a SteerForPoint.
			animator.SetSpeed(0f);
		}
	}
	
	public void Stop()
	{
		command = Command.Stay;
		if (animator != null)
		{
			animator.SetSpeed(0f);
		}
		if (controller)
		{
			controller.SimpleMove(Vector3.zero);
		}
	}
	
	public void RotateTowards(Vector3 position)
	{
		if (animator != null)
		{
			animator.SetSpeed(0f);
		}

		Vector3 direction = position - transform.position;
		direction.y = 0;
		direction.Normalize();
		
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		// Keeps only yaw so the Slerp never leaves the victim tilted.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
	}
	
	public bool IsDirectlyFacingPosition(Vector3 position)
	{
		return IsFacingPosition(position, 0.99f);
	}
	
	public bool IsGenerallyFacingPosition(Vector3 position)
	{
		return IsFacingPosition(position, 0.8f);
	}
	
	/// <summary>
	/// The threshold is a cosine: 0.99 is about 8 degrees either side of forward and 0.8 about 37.
	/// The test is strict.
	/// </summary>
	public bool IsFacingPosition(Vector3 position, float cosOfThreshold)
	{
		Vector3 directionToPosition = position - transform.position;
		directionToPosition.y = 0;
		directionToPosition.Normalize();
		
		Vector3 forwardDirection = transform.TransformDirection(Vector3.forward);
		forwardDirection.y = 0;
		forwardDirection.Normalize();
		
		float cosTheta = Vector3.Dot(directionToPosition, forwardDirection);
		return cosTheta > cosOfThreshold;
	}
	
	public void MoveTowards(Vector3 position)
	{
		currentMoveTarget = position;
		
		// With SteerForPoint the steering component does the turning, moving and speed; nothing
		// below runs.
		if (steer != null)
		{
			steer.Vehicle.MaxSpeed = speed;
			steer.TargetPoint = position;
			return;
		}
		
		// calculate the direction that we want to move in
		Vector3 direction = position - transform.position;
		direction.y = 0;
		
		if (direction != Vector3.zero)
		{			
			// turn towards the target position
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			
			// check that we are facing the target position
			Vector3 lookAheadDir = transform.TransformDirection(Vector3.forward);
			float cosTheta = Vector3.Dot(lookAheadDir, direction.normalized);
			// Speed scales by cos squared: 60 degrees off (cos 0.5) moves at 25%. Facing more than
			// 90 degrees away clamps to 0, so the victim turns in place.
			cosTheta = Mathf.Clamp01(cosTheta);
			
			// if we are not yet facing the target position, slow down movement by cosTheta squared
			
			Vector3 moveVector;
			
			if (controller)
			{
				// the controller is what we want to use
				moveVector = lookAheadDir * speed * cosTheta * cosTheta;
				// SimpleMove takes a velocity per second and so gets no deltaTime; Translate below
				// does.
				controller.SimpleMove(moveVector);
			}
			else
			{			
				// use the transform
				moveVector = lookAheadDir * speed * cosTheta * cosTheta;
				
				// move
				transform.Translate(moveVector*Time.deltaTime, Space.World);
			}
			
			if (animator != null)
			{
				animator.SetSpeed(controller ? controller.velocity.magnitude : moveVector.magnitude);
			}
			
		}
	}

	public void OnDrawGizmos()
	{
		if (waypoints != null)
		{
			if (waypoints.Length > 0)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawWireSphere(waypoints[waypoints.Length-1], 0.1f);
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.position, waypoints[curWaypoint]);
				for (int i=curWaypoint; i<waypoints.Length; i++)
				{
					Gizmos.color = Color.white;
					Gizmos.DrawSphere(waypoints[i],0.04f);
					if (i<waypoints.Length-1) 
					{
						Gizmos.color = Color.green;
						Gizmos.DrawLine(waypoints[i], waypoints[i+1]);
					}
				}
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(waypoints[curWaypoint],0.05f);
			}
		}
	}

	/// <summary>
	/// Greedy line-of-sight simplification. A capsule is swept from the current start to each later
	/// waypoint. When it hits walls, victims or static obstacles, the waypoint before the blocked
	/// one becomes the new start and is kept. Index 0 is never kept; the last point always is.
	/// Example with 5 points: 0→2 blocked keeps 1, then 1→3 is clear, giving [p1, p4].
	/// </summary>
	public void SmoothPath ()
	{	
		// paths with fewer than 2 waypoints need no smoothing
		if (waypoints.Length < 2)
		{
			return;
		}
		
		List<int> newWaypointsIndices = new List<int>();
		
		// pick the starting waypoint as the [0] point
		int startWaypointIndex = 0;
		
		// pick the waypoint after the next waypoint as the second point
		int endWaypointIndex = 0;
		
		bool reachedEndOfPath = false;
		
		// create a LayerMask that contains walls (since objects of type walls is what we want to test against)
		LayerMask myLayerMask = 0;
		myLayerMask |= 1 << LayerMask.NameToLayer("walls");
		myLayerMask |= 1 << LayerMask.NameToLayer("victims");
		myLayerMask |= 1 << LayerMask.NameToLayer("static obstacle");
		
		// access the radius of the kinematic/character controller
		float myRadius=0f;
			// Radius stays 0, a plain line test, when neither component is present.
			if (steer)
		{
			myRadius = GetComponent<CapsuleCollider>().radius;
		}
		else if (controller)
		{
			myRadius = controller.radius * 1f;					
		}
		
		while (reachedEndOfPath != true)
		{
			endWaypointIndex = endWaypointIndex + 1;
			if (endWaypointIndex == waypoints.Length-1)
			{
				// we have reached the end of the path
				newWaypointsIndices.Add(endWaypointIndex);
				reachedEndOfPath = true;
				break;
			}
			else 
			{
				// have not yet reached the end of the path
				
				// if the capsule between start point and end point hits something (and this something is victims/walls/obstacles) {
				if (Physics.CheckCapsule(waypoints[startWaypointIndex], waypoints[endWaypointIndex], myRadius, myLayerMask))
				{
					// set the [start] waypoint to be the previous one
					startWaypointIndex = endWaypointIndex-1;
					
					// add that to the array of new waypoint indices
					newWaypointsIndices.Add(startWaypointIndex);
				}
			}
		}
		
		Vector3[] newWaypoints = new Vector3[newWaypointsIndices.Count];
		
		// copy over the waypoints at those new indices
		for(int i=0; i < newWaypointsIndices.Count; ++i)
		{
			newWaypoints[i] = waypoints[newWaypointsIndices[i]];
		}
		
		// use those as new path waypoints
		waypoints = newWaypoints;
		
	}
	
	/// <summary>
	/// Checks only every second waypoint from the current one. The look-ahead budget falls by 2 per
	/// check, so 30 means 15 checks, each within 0.5 m horizontally.
	/// </summary>
	public bool DoAnyFutureWaypointsGoNearPosition(Vector3 position, int numWaypointsToLookAhead)
	{
		if (waypoints == null)
		{
			return false;
		}
		int checkWaypointIndex = curWaypoint;	// used to iterate through waypoints
		int checkWaypointInc = 2;				// how many waypoints to skip (incrementing)
		float minDistFromWaypointToBeConsideredNear = 0.5f; // how close to a position we deem ourselves to be 'near' 
		while (numWaypointsToLookAhead > 0 &&  checkWaypointIndex < waypoints.Length)
		{
			Vector3 waypointToPosition = position - waypoints[checkWaypointIndex];
			waypointToPosition.y = 0;
			
			if (waypointToPosition.sqrMagnitude < minDistFromWaypointToBeConsideredNear*minDistFromWaypointToBeConsideredNear)
			{
				return true;
			}
			checkWaypointIndex += checkWaypointInc;
			numWaypointsToLookAhead -= checkWaypointInc;
		}
		
		return false;
	}
	
	/// <summary>
	/// Linecasts from our position through every remaining waypoint against the "player" layer. Our
	/// height is carried along the whole chain, and it returns at the first hit.
	/// </summary>
	public bool DoesFuturePathPassNearGhostFace()
	{
		if (waypoints == null) return false;
		
		LayerMask myLayerMask = 0;
		myLayerMask |= 1 << LayerMask.NameToLayer("player");
		
		int currentWpIndex = curWaypoint;
		
		Vector3 firstPoint = transform.position;
		Vector3 secondPoint = waypoints[currentWpIndex];
		secondPoint.y = firstPoint.y; // set the second point's height to be the same as the first so there are no problems related to height of wp
		
		while (true)
		{
			if (Physics.Linecast(firstPoint, secondPoint, myLayerMask))
			{
				return true;
			}
			firstPoint = secondPoint;
			currentWpIndex++;
			if (currentWpIndex >= waypoints.Length)
			{
				break;
			}
			secondPoint = waypoints[currentWpIndex];
			secondPoint.y = firstPoint.y; // set the second point's height to be the same as the first so there are no problems related to height of wp
		}
		return false;
	}

}
