/*
 * Casts a ray from half a unit above this object toward the target and reports whether the first
 * hit within 1000 units carries the target's tag.
 */
using UnityEngine;

public class RayCastTester : MonoBehaviour {

	private Vector3 rayStart;
	private Vector3 rayDir;
	private RaycastHit hit;

	public string hitTag;
	public bool canSeeTarget = false;

	// Variables
	public GameObject target = null;
	public LayerMask layerMask;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		canSeeTarget = RayCast();
	}
	
	public bool RayCast()
	{
		rayStart = transform.position;
		rayStart.y += 0.5f;

		if( target != null )
		{
			CapsuleCollider capsuleCollider = target.GetComponent<CapsuleCollider>();

			// Aims at the target's position shifted by its capsule's center vector when it has a
			// CapsuleCollider.
			Vector3 targetPos = target.collider.transform.position + (capsuleCollider != null ? capsuleCollider.center : Vector3.zero);
			
			rayDir = targetPos - rayStart;
	
			if( Physics.Raycast(rayStart, rayDir, out hit, 1000.0f, layerMask) )
			{
				hitTag = hit.collider.gameObject.tag;

				// Matches by tag, so any blocking object with the target's tag also counts as
				// seeing it.
				if( hit.collider.gameObject.tag == target.transform.tag)
				{
					// can see target
					return true;
				}
			}
	
		}

		// otherwise can't see target
		return false;
	}


	public void OnDrawGizmos()
	{
		Gizmos.color = canSeeTarget ? Color.green : Color.red;

		Gizmos.DrawRay(rayStart, rayDir);
	}

	public void OnGUI()
	{
		canSeeTarget = RayCast();
	}
}
