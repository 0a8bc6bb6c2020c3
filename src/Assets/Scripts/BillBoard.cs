using UnityEngine;

public class BillBoard : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		Vector3 cameraBackward = -Camera.main.transform.forward;
		// LateUpdate runs after every Update, so this uses the camera pose for this frame. Local
		// up points back at the camera and forward follows the camera's up axis.
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.up, cameraBackward );
	}
}
