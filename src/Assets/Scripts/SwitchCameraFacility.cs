using UnityEngine;

public class SwitchCameraFacility : MonoBehaviour
{
	private Camera gameCam;
	private Camera testCam;

	private void Start()
	{
		gameCam = GameObject.Find("Camera").GetComponent<Camera>();
		testCam = GameObject.Find("CameraForTesting").GetComponent<Camera>();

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
				testCam.enabled = !testCam.enabled;
			}
		}
	}
}
