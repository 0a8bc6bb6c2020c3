/*
 * Flattens GhostFace's position and an optional target onto the ground plane, checks a capsule of
 * GhostFace's CharacterController radius between them for overlaps, sweeps it toward the target,
 * and shows the results in public fields and a red or green gizmo line.
 */
using UnityEngine;

public class CapsuleCastTester : MonoBehaviour {

	private Vector3 start;
	private Vector3 end;
	public float radius = 1.0f;
	private RaycastHit hit;

	public string whatsHit = string.Empty;
	public bool hasHitSomething = false;
	public Transform target = null;
	public LayerMask layerMask;

	private GhostFace ghostFace = null;

	// Use this for initialization
	void Start () 
	{
		ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();

		radius = ghostFace.GetComponent<CharacterController>().radius;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateStartAndEnd();
		hasHitSomething = CheckCapsule();
		CastCapsule();
	}

	public void UpdateStartAndEnd()
	{
		if( ghostFace != null )
		{
			start = ghostFace.transform.position;
			start.y = 0.0f;
			
			if( target != null )
			{
				end = target.position;
				end.y = 0.0f;
			}
		}
	}
	
	public bool CheckCapsule()
	{
		return Physics.CheckCapsule(start, end, radius, layerMask);
	}
	
	public void CastCapsule()
	{
		Vector3 dir = end - start;

		// Sweeps the start-to-end capsule along its own axis for the full segment length; a hit
		// stores the collider's tag.
		if(Physics.CapsuleCast(start, end, radius, dir.normalized, out hit, dir.magnitude, layerMask))
		{
			whatsHit = hit.collider.gameObject.tag;
		}
		else
		{
			whatsHit = "Nothing hit";
		}
	}

	public void OnDrawGizmos()
	{
		UpdateStartAndEnd();

		Gizmos.color = hasHitSomething ? Color.red : Color.green;

		Gizmos.DrawLine(start, end);
	}

	public void OnGUI()
	{
		if( ghostFace != null )
		{
			hasHitSomething = CheckCapsule();
			CastCapsule();
		}
	}
}
