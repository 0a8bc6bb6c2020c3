/*
 * Keeps the main camera trailing its follow target at a fixed offset, adds a pan offset from
 * screen drags and a lead offset taken from the target's yaw, and eases the field of view for
 * zoom. LateUpdate carries the whole per-frame path: it quits on any camera that isn't
 * Camera.main, hands over to the cut-scene easing while one plays, toggles zoom on the Z key,
 * works out the two offsets, then places the camera and advances the zoom. Start reads
 * startCamOffset, which Awake sets. The cut scene is timed with real time, so it keeps moving when
 * Time.timeScale is 0.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour 
{                                                                  
	public Transform followTarget;
	/// <summary>
	/// Written back every frame by KeepCameraRelativeToFollowTarget and UpdateCutScene, so the
	/// camera never turns with the target.
	/// </summary>
	private Quaternion startRotation;

	/// <summary>
	/// The camera rests at followTarget.position - camOffset; with the default (2.5, -4.3, 4.8)
	/// that is 2.5 less in x, 4.3 higher and 4.8 less in z.
	/// </summary>
	private Vector3 camOffset;
	
	//Keep track of where the screen is being dragged torwards (used for panning).
	private Vector3 panOffset;
	
	//Keep track of where the direction ghost face is facing (used for ghostFace orientation)
	private Vector3 directionOffset = new Vector3(0, 0, 0);
	/// <summary>
	/// At yaw 0 the lead is z = (0.75 - 0.25) * 2 = 1.0; at yaw 180 it is (-0.75 - 0.25) * 2 =
	/// -2.0, so the lead is longer when the target faces -z.
	/// </summary>
	private float directionOffsetScale = 2.0f;
	
	//Zoom used for QTE killing victim.
	private float zoomFOV = 30.0f;
	private float zoomSpeed = 3.0f;

    /// <summary>
    /// Only zoom_in and zoom_out make UpdateZoom act; normal leaves the field of view where it is.
    /// </summary>
    private CameraBehaviour.State state;
    
    enum State {
        normal,
        zoom_in,
        zoom_out,
        cutSceneMovement,
        cutSceneStationary,
    };

    
    
    private GhostFace ghostface;
    
    void Awake()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        ghostface = player.GetComponent<GhostFace>();
        copSpawnPosition = player.transform.position;

        if (useSceneCamOffset)
        {
            // The offset is taken from where camera and target stand in the scene, so the first
            // frame does not jump.
            startCamOffset = followTarget.position - transform.position;
        }
        else
        {
            startCamOffset = defaultCameraOffset;
        } 
    }

    void Start() {
		state = CameraBehaviour.State.normal;
		
        if (useSceneCamOffset)
        {
            camOffset = startCamOffset;
		    startRotation = transform.rotation;
        }
        else
        {
            camOffset = defaultCameraOffset;
            // A fixed rotation paired with defaultCameraOffset, used in place of the scene
            // rotation.
            startRotation = new Quaternion(0.3f, 0.2f, -0.1f, 0.9f);
        }
		
		// ZoomOut heads for this fixed 45 and not for the camera's inspector value.
		this.originalFOV = 45.0f;

	}

	// Update is called once per frame
	void LateUpdate() 
    {				
		if (GetComponent<Camera>() != Camera.main) {
			return;
		}
		
        // While a cut scene plays it takes over completely: no input, zoom or follow until
        // durationCutScene seconds of clamped real time have built up.
        if (cutScenePlaying)
        {
            if (cutSceneTimePast < durationCutScene)
                UpdateCutScene();
            else
                EndCutScene();
            return;
        }
        
        
        //Zoom
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // From normal or zoom_out the key zooms in; from zoom_in it zooms out.
            if (state != CameraBehaviour.State.zoom_in)
                StartZoom();
            else
                EndZoom();
        }


        
        //Normal camera. Tracks behind ghost face as control.
        if ((GameStateManager.Instance != null && 
            GameStateManager.Instance.CurrentState == GameStateManager.GameState.KillVictimQTE) ||
            ghostface.IsKillingVictim())
        {
            //Do nothing as coroutines are disabling this script.
            panOffset = Vector3.zero;
            // Clearing both offsets recentres the camera on the target while a kill runs, and
            // cancelling the drag keeps stale input from panning afterwards.
            directionOffset = Vector3.zero;
            
            InputManager.CancelScreenDrag();            
        }
        else
        {
            if (InputManager.isScreenDrag())
            {
                // The camera moves against the drag. panOffset stays set after the drag ends until
                // CancelScreenDrag clears it. The zeroed directionOffset is overwritten just below
                // unless disableOrientationBasedOnGhostFace is set.
                panOffset = -InputManager.getScreenDragOffset();
                directionOffset = Vector3.zero;
            }
            
            if (!disableOrientationBasedOnGhostFace)
            {
                float cScale = directionOffsetScale;
                // A held touch while ghost face is not moving switches the lead length to
                // distanceScaleWhenStuck.
                if (InputManager.IsTouchHeld() && ghostface.IsStationary())
                {
                    cScale = distanceScaleWhenStuck;
                }
                
                float rads = followTarget.rotation.eulerAngles.y * Mathf.Deg2Rad;
                directionOffset.x = Mathf.Sin(rads)*cScale;
                directionOffset.z = (Mathf.Cos(rads)*0.75f-0.25f)*cScale;
            }
        }	
		KeepCameraRelativeToFollowTarget();
		UpdateZoom();
	}
	
	
	/// <summary>
	/// GhostFace calls this together with IsPanned, so a tap made while panned only recentres the
	/// camera.
	/// </summary>
	public void CancelScreenDrag()
	{                                  		
		panOffset = Vector2.zero;
	}
	
	public bool IsPanned()
	{
		return panOffset.sqrMagnitude != 0.0f;
	}					
    
	
	private void KeepCameraRelativeToFollowTarget()
	{        
        // This goal is used only by the smoothed branch below.
        Vector3 targetPos = followTarget.position + panOffset + directionOffset - camOffset;
	    
        //The wrong location can cause us to move faster than the ghost face
        //on the panOffset axis, hence change in "speed".
        float chaseSpeed = 3.0f;
        if (InputManager.isScreenDrag())
        	chaseSpeed	= 5.0f;
       
       
        
        if (disableSmoothing)
        {
           // Snapping ignores the pan and direction offsets.
           transform.position = followTarget.position - camOffset;
        }
        else
        {
            // At 60 fps and speed 3 the camera covers about 5% of the remaining gap each frame;
            // Lerp clamps its factor at 1, so a long frame snaps straight to the goal.
            transform.position = Vector3.Lerp(transform.position, 
                                          targetPos,
                                          Time.deltaTime*chaseSpeed);
	    }
        transform.rotation = startRotation;
	}
	
	
	
    public bool disableOrientationBasedOnGhostFace = false;
    public bool disableSmoothing = false;
    public bool useSceneCamOffset = false;
    [SerializeField] private float distanceScaleWhenStuck = 1.0f;
    
    
    /***** ZOOMING ****/
	private void UpdateZoom()
	{
		if (GetComponent<Camera>() == Camera.main) {
			switch(state)
			{
			
			case CameraBehaviour.State.normal:
				break;
			case CameraBehaviour.State.zoom_in:
				ZoomIn();
				break;
			case CameraBehaviour.State.zoom_out:
				ZoomOut();
				break;
			}
		}
	}
	
	/// <summary>
	/// Eases toward 30 a fraction per frame without ever landing on it exactly; the state stays
	/// zoom_in until toggled.
	/// </summary>
	private void ZoomIn()
	{
		//Need pixel perfection. Need to use main camera where the FOV is 45
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, zoomFOV, zoomSpeed * Time.deltaTime);

	}
	
	private float originalFOV;
	
	/// <summary>
	/// zoom_out does not go back to normal, so this keeps easing toward originalFOV every frame.
	/// </summary>
	private void ZoomOut()
	{
		//Need pixel perfection. Need to use main camera where the FOV is 45
		Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, originalFOV, zoomSpeed * Time.deltaTime);
	}
	
	public void StartZoom()
	{
		if (GetComponent<Camera>() == Camera.main) {
			state = CameraBehaviour.State.zoom_in;
		}
	}
	
	public void EndZoom()
	{
		if (GetComponent<Camera>() == Camera.main) {
			state = CameraBehaviour.State.zoom_out;
		}
	}	
    /**********CUT SCENE***********/
    bool cutScenePlaying = false;
    /// <summary>
    /// Filled in Awake from the player's position at that moment; UpdateCutScene aims at it.
    /// </summary>
    Vector3 copSpawnPosition;
    Vector3 startCamOffset;
    
    private float durationCutScene = 2.0f;

    private Vector3 defaultCameraOffset = new Vector3(2.5f, -4.3f, 4.8f);
    
    
    float previousTime = 0;
    float cutSceneTimePast = 0.0f;
    
    /// <summary>
    /// Sets the real-time baseline; LateUpdate then calls UpdateCutScene each frame until
    /// cutSceneTimePast reaches durationCutScene.
    /// </summary>
    public void StartCutScene()
    {
        cutScenePlaying = true;
        previousTime = Time.realtimeSinceStartup;
        cutSceneTimePast = 0.0f;
    }
    
    /// <summary>
    /// With no GameStateManager, only the local flags are reset.
    /// </summary>
    public void EndCutScene()
    {
        cutScenePlaying = false;
        cutSceneTimePast = 0.0f;
                
        
        if (GameStateManager.Instance != null) {
            GameStateManager.Instance.EndCutScene();
            GameStateManager.Instance.ShowTip(TipMenu.Tip.CopSpawned);
        }

    }
    
    
    //Smooth orientation and position of camera to the player when a cop is spawned.
    private void UpdateCutScene()
    {
        float currentTime = Time.realtimeSinceStartup;
        float deltaTime = currentTime - previousTime;	
        previousTime = currentTime;	
        
        // A long frame, such as one spent paused, adds at most 0.05 s, so the 2 s scene lasts at
        // least 40 frames.
        if (deltaTime > 0.05f) deltaTime = 0.05f; //Smoothing weird occurence when commuting back and forth? 

        cutSceneTimePast += deltaTime;

        Vector3 targetPos = copSpawnPosition - startCamOffset;

        float speed = 1.0f;
        // With factor deltaTime * 1 at 60 fps, about 87% of the gap is closed over the 2 s.
        transform.position = Vector3.Lerp(transform.position, targetPos, deltaTime * speed);
        transform.rotation = startRotation;
    }
}
