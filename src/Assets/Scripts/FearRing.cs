/*
 * Drives a coloured ring in one of two modes. After SetVictim, it follows that victim and shows
 * its fear colour only while the victim is ghost face's target, with cops shown shrunk and half
 * transparent otherwise. With no victim set, it is the marker for ghost face's tapped destination,
 * growing and fading out over visibilityDuration after each setMoveTargetPosition. Every ring
 * shares one static GhostFace reference found in Awake. Flash and pulse helpers change alpha on
 * timers driven by the fear state's interval.
 */
using UnityEngine;

public class FearRing : MonoBehaviour
{ 
    
    
    /// <summary>
    /// For a cop, SetVictim overwrites normalColor with copColor.
    /// </summary>
    public Color normalColor;   
    public Color rattledColor;   
    public Color scaredColor;   
    public Color terrifiedColor;   
    
    public Color copColor;
    

	private Victim victim;
    /// <summary>
    /// The fear state last applied; Update reapplies colour and interval only when the victim's
    /// state differs from it.
    /// </summary>
    private Fear.FearState currentState;


    
    /**** Flashing ****/
    private bool isFlashing;
    /// <summary>
    /// The time between alpha toggles, set per fear state by SetFlashIntervalBasedOnFearState.
    /// </summary>
    private float flashIntervalInSecs;
    private float timeSinceLastSwitchedAlpha;
    private float timeFlashingSoFar;
    /// <summary>
    /// Full alpha; flashing moves between this and 0, and StopFlashing restores it.
    /// </summary>
    private float originalAlpha = 1.0f; 
    private bool isFlashingOff;
    /**************/


    private Vector3 startScale;
    
    //Cops are smaller ring size than victims. 
    private const float scaleReductionWhenCopNotATarget = 0.75f;



	/// <summary>
	/// Expects a non-null victim. The cop colour swap must come before SetTextureBasedOnFearState
	/// so that cop rings start in copColor, and currentState starts at normal so Update reacts to
	/// the first change.
	/// </summary>
	public void SetVictim(Victim v)
	{			
		victim = v;
	    
        if (v.victimType == Victim.VictimType.Cop) 
            normalColor = copColor;
        
        SetTextureBasedOnFearState(Fear.FearState.normal);			            

        SetFlashIntervalBasedOnFearState();
	    
        currentState = Fear.FearState.normal;

        UpdatePosition();

    }
    
    
    
    /// <summary>
    /// Only normal and terrified have colours here; any other state leaves the material colour as
    /// it was.
    /// </summary>
    private void SetTextureBasedOnFearState(Fear.FearState fearState)
    {
        switch (fearState)
        {
            case Fear.FearState.normal:
                renderer.material.color = normalColor;
                break;
            case Fear.FearState.terrified:
                renderer.material.color = terrifiedColor;
                break;
        }
      
    }
    

    
    
    
    /// <summary>
    /// startScale is stored before any resizing, since Update and the cop shrink are based on it.
    /// </summary>
    void Awake()
    {
        startScale = transform.localScale;
        // Assigns the static field that every FearRing shares.
        ghostFace = (GhostFace)FindObjectOfType(typeof(GhostFace));

        isFlashingOff = false;
        timeSinceLastSwitchedAlpha = 0.0f;
        timeFlashingSoFar = 0.0f;
        StartFlashing();
    }
    
    
    void Update()
    {
        //Show this ring only if it's the target victim. Otherwise, hide it.
	    if (victim != null)
        {	
            // Resetting to startScale each frame keeps the cop shrink from compounding: it is
            // always startScale * 0.75, never 0.75 squared.
            transform.localScale = startScale;
            if (ghostFace.GetTargetVictim() != victim)
            {
                //Only show normal color if we're a cop, otherwise hide it. 
                if (victim.GetVictimType() != Victim.VictimType.Cop)
                {
                    // Non-cop victims that are not the target are hidden by alpha alone; the ring
                    // still follows them.
                    SetAlpha(0);
                }
                else
                {                              
                    // Brings back the cop colour, since a fear colour may still be showing from
                    // when this victim was the target.
                    renderer.material.color = normalColor;
                    
                    //Cops are smaller ring size than victims.  
                    transform.localScale = startScale * scaleReductionWhenCopNotATarget;
                    
                    //Cops are have 50% transparency when not a target. 
                    SetAlpha(0.5f);                   
                }
                
            }
            else
            {            
                // The fear state is compared against the cached value, so colour and interval are
                // reset only on a change.
                if (victim.GetFear().GetFearState() != currentState)
                {
                    SetTextureBasedOnFearState(victim.GetFear().GetFearState());                    
                    SetFlashIntervalBasedOnFearState();
                    currentState = victim.GetFear().GetFearState();
                }
                
                // Full opacity is forced every frame while this victim is the target.
                SetAlpha(1);
            }
            
	        UpdatePosition();
        }
        
        
        //Show the ring that moves with Ghost Face when tapping on the spot it wants to move towards.
        if (victim == null && visibilityTimer > 0.0f)
            UpdateGhostFaceMoveTarget();
        
    }
    
    
    
    /// <summary>
    /// Requires a victim. Any state other than normal and terrified keeps the previous interval.
    /// </summary>
    private void SetFlashIntervalBasedOnFearState()
    {
        switch (victim.GetFear().GetFearState())
        {
                case Fear.FearState.normal:					
                    // A very long interval, which in practice means no blinking for non-cops in
                    // the normal state.
                    flashIntervalInSecs = 1000000000.0f;
                    
                    //Blink if it's a Cop
                    if (victim.victimType == Victim.VictimType.Cop) 
                        flashIntervalInSecs = 0.25f;
                    
                    break;
                case Fear.FearState.terrified:

                    flashIntervalInSecs = 0.25f;
                    break;
        }
        
    }
    
    
    /// <summary>
    /// Toggles toward 0 or full alpha once per interval and stops flashing once timeFlashingSoFar
    /// reaches the victim's cool-down period. Each toggle moves alpha only part of the way, since
    /// SetAlphaInterpolated blends a step at a time.
    /// </summary>
    private void UpdateFlashingRing()
    {
	    if (isFlashing)
        {
            timeSinceLastSwitchedAlpha += Time.deltaTime;
            timeFlashingSoFar += Time.deltaTime;
            if (timeFlashingSoFar < victim.GetFear().GetCoolDownPeriod())
            {
                if (timeSinceLastSwitchedAlpha > flashIntervalInSecs)
                {                                                                          
                    if (renderer.material.color.a == originalAlpha)
                        SetAlphaInterpolated(0.0f);
                    else
                        SetAlphaInterpolated(originalAlpha);
                    
                    timeSinceLastSwitchedAlpha = 0;
                }
            } else {
                StopFlashing();
            }
        }
    }

    /// <summary>
    /// Eases alpha toward the current goal every frame and flips the goal each interval. With a
    /// 0.25 s interval, alpha fades toward 0 for 0.25 s, then back toward full. It runs until
    /// StopFlashing is called.
    /// </summary>
    private void UpdatePulsingRing()
    {
        if (isFlashing)
        {
            timeSinceLastSwitchedAlpha += Time.deltaTime;
            timeFlashingSoFar += Time.deltaTime;
            
            if (isFlashingOff)
                SetAlphaInterpolated(0.0f);
            else
                SetAlphaInterpolated(originalAlpha);
            
            if (timeSinceLastSwitchedAlpha > flashIntervalInSecs)
            {
                if (isFlashingOff)
                    isFlashingOff = false;
                else
                    isFlashingOff = true;
                
                timeSinceLastSwitchedAlpha = 0;
            }
        }
        
    }
    
    
    
    /// <summary>
    /// Calling this again while flashing does not restart the timers.
    /// </summary>
    public void StartFlashing()
    {
        if (!isFlashing)
        {
            timeSinceLastSwitchedAlpha = 0;
            timeFlashingSoFar = 0;
            isFlashing = true;
        }
    }
    
    
    /// <summary>
    /// Needs a victim, because it reads the victim's fear state to restore the colour.
    /// </summary>
    public void StopFlashing()
    {
        if (isFlashing)
        {
	        isFlashing = false;
            SetAlpha(originalAlpha);
            
            SetTextureBasedOnFearState(victim.GetFear().GetFearState());
        }
    }
    
    
    /// <summary>
    /// The factor deltaTime * 10 closes about 17% of the gap per frame at 60 fps.
    /// </summary>
    private void SetAlphaInterpolated(float alph)
    {
	    float speed = 10.0f;
        Color color = renderer.material.color;
	    color.a = Mathf.Lerp(color.a, alph, Time.deltaTime * speed);

	    renderer.material.color = color;
    }    
    
    private void SetAlpha(float alph)
    { 
        Color color = renderer.material.color;
        color.a = alph;
        renderer.material.color = color;
    }
    
    
    /// <summary>
    /// Shifts by half the ring's world size on x and z. With a lossy scale of 1, the ring sits 0.5
    /// back on each axis from the victim. Its own height is kept.
    /// </summary>
    private void UpdatePosition()
    {        
        Vector3 targetPos = victim.transform.position;
        targetPos.x -= transform.lossyScale.x*0.5f;
        targetPos.z -= transform.lossyScale.z*0.5f;
        targetPos.y = transform.position.y;
        transform.position = targetPos;
    }
    
    
    //Shows where the player is moving Ghost Face to.
    private float visibilityTimer = 0.0f;
    /// <summary>
    /// The seconds the move marker stays visible; the growth and fade below are both spread over
    /// this span.
    /// </summary>
    private float visibilityDuration = 1.0f;
    
    private Vector3 moveTargetPosition;
    private readonly float startSizeGhostFaceMoveTargetMarker = 0.1f;
    
    /// <summary>
    /// The scale is reset to 0.1 before the half-size offset is taken, so the offset uses the new
    /// size.
    /// </summary>
    public void setMoveTargetPosition(Vector3 moveTargetPos)
    {
        visibilityTimer = visibilityDuration;
        Vector3 targetPos = new Vector3(startSizeGhostFaceMoveTargetMarker, 1.0f, startSizeGhostFaceMoveTargetMarker);

        transform.localScale = targetPos;        
        
        moveTargetPosition = moveTargetPos;
        
        targetPos = moveTargetPos;
        targetPos.x -= transform.lossyScale.x*0.5f;
        targetPos.z -= transform.lossyScale.z*0.5f;
        targetPos.y = transform.position.y;
        transform.position = targetPos;
    }

    private static GhostFace ghostFace;
    
    /// <summary>
    /// Grows x and z by (0.5 - 0.1) / 1 = 0.4 per second, from 0.1 toward 0.5, and y by 1 per
    /// second. Alpha is the time remaining divided by visibilityDuration, falling from 1 to 0. The
    /// position is recomputed each frame because the half-size offset changes as the ring grows.
    /// </summary>
    private void UpdateGhostFaceMoveTarget()
    {
        visibilityTimer -= Time.deltaTime;
        float inc = (0.5f-startSizeGhostFaceMoveTargetMarker)/visibilityDuration;
        Vector3 scale = transform.localScale+new Vector3(inc,1.0f,inc)*Time.deltaTime;
        transform.localScale = scale;
        
        float percentOpacity = visibilityTimer / visibilityDuration;
        
        Color color = renderer.material.color;
        color.a = percentOpacity;
        renderer.material.color = color;
        
        Vector3 targetPos = moveTargetPosition;
        targetPos.x -= transform.lossyScale.x*0.5f;
        targetPos.z -= transform.lossyScale.z*0.5f;
        targetPos.y = transform.position.y;
        transform.position = targetPos;
    }
}
