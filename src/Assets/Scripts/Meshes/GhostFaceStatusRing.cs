/*
 * Draws a ring under the GhostFace object whose colour and size show whether it is lit, and which
 * fades in and out while any living cop can see it. Each Update first refreshes colour, scale and
 * position, then decides whether to flash, then advances the flash. The alpha worked out by
 * UpdateFlash is therefore only applied to the material on the next frame. The flash state
 * (isFlashing, alpha, the timer and the fade direction flag) is shared between Update,
 * StartFlashing and UpdateFlash.
 */
using UnityEngine;

public class GhostFaceStatusRing : MonoBehaviour
{
    private GhostFace ghostFace;
	private Visibility visibility;

	public Color litColor;
	public Color unlitColor;
    public float flashFreqInSecs;
	private float timeSinceLastFlashed;

	private bool isFlashing;
	private float alpha;

    private Vector3 startScale;
    private float scaleReductionWhenUnlit = 0.75f;

	private bool fearRingAlphaRaise;

	private void Awake()
	{
		// Both components are found through the object named "GhostFace"; Update repeats this
		// lookup for as long as visibility is still null.
		ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
		visibility = GameObject.Find("GhostFace").GetComponent<Visibility>();

		isFlashing = false;
		alpha = 0.0f;
		timeSinceLastFlashed = 0.0f;
        startScale = transform.localScale;

		flashFreqInSecs = Constants.GhostFaceFearRingFlashFrequentie;
		fearRingAlphaRaise = false;
	}

	private void Update()
	{
		if (visibility == null)
		{
			ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
			visibility = GameObject.Find("GhostFace").GetComponent<Visibility>();
		}

		UpdateBrightnessOfRing();
		UpdateScaleOfRing();
		UpdatePosition();

		if (IsSeenByVictim())
		{
			if (!isFlashing)
			{
				StartFlashing();
			}
		}
		else
		{
			// When no cop sees the ghost, the ring is fully opaque, and clearing isFlashing makes
			// the next sighting restart the flash from alpha 0.
			alpha = 1.0f;
			isFlashing = false;
		}

		// Runs after the sighting check, so a flash started this frame already advances by this
		// frame's deltaTime.
		UpdateFlash();
	}

	private void UpdateBrightnessOfRing()
	{
		Color c;
		if(visibility.IsLit())
		{
			c = litColor;
			c.a = alpha;
		}
		else
		{
			c = unlitColor;
			c.a = alpha;
		}

		renderer.material.color = c;
	}

	private void UpdateScaleOfRing()
	{
		if(visibility.IsLit())
		{
            transform.localScale = startScale;
		}
		else
		{
            // Example: a start scale of 2 becomes 1.5 while the ghost is unlit.
            transform.localScale = startScale * scaleReductionWhenUnlit;
		}
	}

	private void UpdatePosition()
	{
		Vector3 newPos = ghostFace.transform.position;

		// Shifts by half the ring's world scale on x and z and keeps the ring's own height; e.g.
		// ghost at x 4 with lossyScale.x 2 puts the ring at x 3.
		newPos.x -= transform.lossyScale.x * 0.5f;
		newPos.z -= transform.lossyScale.z * 0.5f;
		newPos.y = transform.position.y; 

		transform.position = newPos;
	}

	private bool IsSeenByVictim()
	{
		// Dead victims and non-cop victims are skipped, and the first cop that can see the ghost
		// ends the search with true.
		foreach(Victim v in VictimSpawner.VictimList)
		{
			if(v.GetFear().IsDead())
			{
				continue;
			}

			if (v.victimType == Victim.VictimType.Cop)
			{
				if(v.GetVision().CanSeeGhostFace())
				{
					return true;
				}
			}
		}

		return false;
	}

	private void StartFlashing()
	{
		isFlashing = true;
		// The fade direction flag is not reset here, so a new flash continues in whichever
		// direction the previous one ended.
		timeSinceLastFlashed = 0.0f;
		alpha = 0.0f;
	}

	private void UpdateFlash()
	{
		if (isFlashing)
		{
			timeSinceLastFlashed += Time.deltaTime;

			if(fearRingAlphaRaise)
			{
				// This gives a triangle wave: with a period of 0.5 s, alpha is 0.5 after 0.25 s.
				// Alpha is computed before the timer is reset, so on the frame the period is
				// passed it can fall slightly outside 0 to 1.
				alpha = timeSinceLastFlashed / flashFreqInSecs;
			}
			else
			{
				alpha = 1.0f - timeSinceLastFlashed / flashFreqInSecs;
			}
			
			if (timeSinceLastFlashed > flashFreqInSecs)
			{
				// Flips between fading up and fading down once per period.
				fearRingAlphaRaise = fearRingAlphaRaise ? false : true;
				timeSinceLastFlashed = 0.0f;
			}
		}
	}
}
