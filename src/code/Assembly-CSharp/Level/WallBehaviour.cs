/*
 * Fades a wall out as the main camera nears it along z. Update works only every few frames, with a
 * random first delay, and every five frames instead of ten while transparent; it ignores distance
 * changes under 0.05. Alpha is 0.25 at or below BottomThreshold and rises linearly to 1 at
 * TopThreshold. The transparent shader is in use only while distance is under TopThreshold.
 */
using UnityEngine;

public class WallBehaviour : MonoBehaviour
{
	private const float maxAlpha = 0.25f;

	public float BottomThreshold = 5.0f;
	public float TopThreshold = 7.0f;

	private float distance;
	private float prevDistance;
	private int frameDelay;
	private int frameDelayNormal = 10;
	private int frameDelayTransparent = 5;
	private int frameDelayTime;

	private Shader normalShader;
	private Shader transparentShader;
	private bool transparent;

	// Use this for initialization
	void Start ()
	{
		// Starting at -1 lets the first sample count as a change, unless the distance is itself
		// near -1.
		prevDistance = -1;
		frameDelay = Random.Range(0, 5);

		normalShader = Shader.Find("VertexLit");
		transparentShader = Shader.Find("Transparent/VertexLit");
		transparent = false;

		frameDelayTime = frameDelayNormal;
		renderer.material.shader = normalShader;
	}
	
	// Update is called once per frame
	void Update ()
	{
		var currentCamera = Camera.main;
		if (currentCamera == null)
		{
			return;
		}

		// skip frames, performance!!
		if (--frameDelay > 0)
		{
			return;
		}

		frameDelay = frameDelayTime;

		distance = transform.position.z - currentCamera.transform.position.z;
		if (Mathf.Abs(distance - prevDistance) < 0.05f)
		{
			return;
		}
		prevDistance = distance;

		float alpha = 1.0f;

		if (distance < TopThreshold)
		{
			if (distance <= BottomThreshold)
			{
				alpha = maxAlpha;
			}
			else
			{
				// With thresholds 5 and 7, a distance of 6 gives t = 0.5 and alpha 0.625.
				float t = (distance - BottomThreshold) / (TopThreshold - BottomThreshold);
				alpha = Mathf.Lerp(maxAlpha, 1.0f, t);
			}

			if (!transparent)
			{
				transparent = true;
				frameDelayTime = frameDelayTransparent;
				renderer.material.shader = transparentShader;
			}

			renderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		else
		{
			if (transparent)
			{
				transparent = false;
				frameDelayTime = frameDelayNormal;
				renderer.material.shader = normalShader;
				renderer.material.color = Color.white;
			}
		}
	}
}
