/*
 * Pulses the _Emission colour on this object's renderer, and on its children's when
 * applyToChildren is set, between an on and an off colour. After StartFlashing, each Update eases
 * every renderer toward the current target colour and flips the target once more than
 * flashIntervalInSecs has passed. StopFlashing snaps all renderers to the on colour. The renderer
 * list is built once in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmmissiveMaterialFlasher : MonoBehaviour 
{
	private bool isFlashing = false;
	private bool isFlashingOff = false;
	private float timeLastToggledPulse = 0.0f;
	private float timeFlashingSoFar = 0.0f;
	
	public Color onEmmisiveColor;
	public Color offEmmisiveColor;
	public float flashIntervalInSecs;
    public bool applyToChildren = true;
	private List< Renderer > rendererList = null;

	//==================
	// INTERNAL
	//==================
	
	// Use this for initialization
	void Start ()
	{
		isFlashingOff = false;
		isFlashing = false;
		timeLastToggledPulse = 0.0f;
		timeFlashingSoFar = 0.0f;
		rendererList = new List< Renderer >();
		FindAndAddRenderersToList();
	}


    private void FindAndAddRenderersToList()
    {
        if( GetComponent< Renderer >() != null )
        {
            rendererList.Add( GetComponent< Renderer >() );
        }

        if( applyToChildren )
        {
            Renderer[] nestedRendererList = GetComponentsInChildren< Renderer >();

            foreach( Renderer r in nestedRendererList )
            {
                // GetComponentsInChildren also returns this object's own renderer, so the Contains
                // check keeps it from being added twice.
                if( !rendererList.Contains( r ) )
                {
                    rendererList.Add( r );
                }
            }
        }
    }
	
	void Update () 
	{
		UpdatePulse();
	}
	
	private void UpdatePulse()
	{
		if( isFlashing )
		{
			timeLastToggledPulse += Time.deltaTime;
			timeFlashingSoFar += Time.deltaTime;
			
			if( isFlashingOff )
			{
				SetEmmissiveInterpolated( offEmmisiveColor );
			}
			else
			{
				SetEmmissiveInterpolated( onEmmisiveColor );
			}
			
			
			// With flashIntervalInSecs of 0.5, the target flips on the first frame after 0.5
			// seconds of accumulated time, then the count restarts from zero.
			if( timeLastToggledPulse > flashIntervalInSecs )
			{
				if( isFlashingOff )
				{
					isFlashingOff = false;
				}
				else
				{
					isFlashingOff = true;
				}
				timeLastToggledPulse = 0.0f;
			}
		}
	}
	
	//==================
	// PUBLIC METHODS 
	//==================
	
	public void StartFlashing()
	{
		timeLastToggledPulse = 0.0f;
		timeFlashingSoFar = 0.0f;
		isFlashing = true;
	}
	
	public void StopFlashing()
	{
		isFlashing = false;
		SetEmmisive( onEmmisiveColor );
	}
	
	public bool IsFlashing()
	{
		return isFlashing;
	}
	
	private void SetEmmissiveInterpolated(Color emmisiveCol)
	{
		float changeColSpeed = 10f;
		
		foreach( Renderer r in rendererList )
		{
			Color currentEmmisiveCol = r.material.GetColor("_Emission");		
			// Example: at 60 frames per second the factor is about 0.17, so each frame closes
			// about a sixth of the remaining gap; Color.Lerp clamps factors above 1.
			currentEmmisiveCol = Color.Lerp(currentEmmisiveCol, emmisiveCol, changeColSpeed * Time.deltaTime);
			r.material.SetColor("_Emission", currentEmmisiveCol);
		}
	}
	
	private void SetEmmisive(Color emmisiveCol)
	{
		foreach( Renderer r in rendererList )
		{
			r.material.SetColor("_Emission", emmisiveCol);
		}
	}

}
