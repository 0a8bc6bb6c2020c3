/*
 * While a touch is held, casts a ray from the main camera through the touch onto the floor and
 * victim layers. It hands the hit point to SteerForPoint and cancels screen drag on both
 * InputManager and the camera, so a held touch steers instead of panning.
 */
using UnityEngine;

public class SteerToTouchPos : MonoBehaviour
{
	private RaycastHit touchPoint;
	private LayerMask mask;
	private Victim targetVictim;

	private float prevTouchDist = 0.0f;
	private float walkThresholdDist = 50.0f;
	private float runThresholdDist = 200.0f;
	private float thresholdMargin = 40.0f;

	public void Start()
	{
		// get mask settings for possible player target pos
		mask = 0;
		mask |= 1 << LayerMask.NameToLayer("floor");
		mask |= 1 << LayerMask.NameToLayer("victims");
	}
	
	public void Update()
	{
		if (InputManager.IsTouchHeld())
		{
			Ray ray = Camera.main.ScreenPointToRay(InputManager.getTouchLocation());
			if (Physics.Raycast(ray, out touchPoint, 1000.0f, mask))
			{
				Vector3 newTarget = touchPoint.point;
				// Keeps the object's own height, so steering stays on its current plane.
				newTarget.y = transform.position.y;

				// Set the targetPoint in the steering script
				GetComponent<SteerForPoint>().TargetPoint = newTarget;

				InputManager.CancelScreenDrag();
				Camera.main.GetComponent<CameraBehaviour>().CancelScreenDrag();
			}
		}
	}
}
