/*
 * Toggles between the game camera named "Camera" and the one named "CameraForTesting" with the C
 * key. It does nothing unless both are found, and it starts with the game camera enabled and the
 * test camera disabled.
 */
using UnityEngine;

public class SwitchCameraFacility : MonoBehaviour
{
	private Camera gameCam;
	private Camera testCam;

	private void Start()
	{
		gameCam = GameObject.Find("Camera").GetComponent<Camera>();
		GameObject testCamObject = GameObject.Find("CameraForTesting");
		testCam = testCamObject != null ? testCamObject.GetComponent<Camera>() : null;

		if (gameCam != null 
			&& testCam != null)
		{
			gameCam.enabled = true;
			testCam.enabled = false;
		}
	}

	private void Update()
	{
		if (gameCam != null
			&& testCam != null)
		{
			if(Input.GetKeyDown(KeyCode.C))
			{
				gameCam.enabled = !gameCam.enabled;
				// Each camera's flag is inverted, so exactly one stays enabled after the Start
				// setup.
				testCam.enabled = !testCam.enabled;
			}
		}
	}
}
