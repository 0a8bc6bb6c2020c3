/*
 * In the editor, draws a gizmo ray half a unit along the object's forward direction and a 0.2 unit
 * wire cube at its position, in the chosen colour.
 */
using UnityEngine;

public class DrawFacingDirection : MonoBehaviour
{
	public Color color;

	void Start()
	{

	}
	
	void Update()
	{

	}

	public void OnDrawGizmos()
	{
		Gizmos.color = color;
		Vector3 dir = transform.TransformDirection(Vector3.forward) * 0.5f;
		
		Gizmos.DrawRay(transform.position, dir);

		Gizmos.DrawWireCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
	}
}
