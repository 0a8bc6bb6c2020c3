using UnityEngine;
using System;

public class TargetIndicator : MonoBehaviour 
{
    /// <summary>
    /// Squared world distance. 200 is about 14.1 units.
    /// </summary>
    private float cameraVictimMaxDistSqr = 200f;

    private Texture2D indicatorTexture = null;
    private Texture2D portraitTexture = null;

    private Victim victim = null;
    private Transform ghostFaceTransform = null;
    private Transform victimTransform = null;

    private float distance = 0f; //The distance from the characters position to the middle of the screen;
    private float alpha = 0f; //The indicators alpha
    private float angle = 0f; //The indicators angle

    private Rect indicatorRect = new Rect();
    private Rect portraitRect = new Rect();

    private Vector2 portraitOffset = new Vector2();
    private Vector2 pivot = new Vector2();

    private float tipOffset = 0f;

    //Initialization
    void Start()
    {
        //Get the scaled width and height of the indicator
        float width = indicatorTexture.width * ResourcesManager.Instance.ScaleFactor;
        float height = indicatorTexture.height * ResourcesManager.Instance.ScaleFactor;

        //Get the scaled width and height of the portrait
        float w = portraitTexture.width * ResourcesManager.Instance.ScaleFactor;
        float h = portraitTexture.height * ResourcesManager.Instance.ScaleFactor;

        //Create the indicator rectangle
        indicatorRect = new Rect(0, 0, width, height);

        //Create the portrait rectangle
        portraitRect = new Rect(0, 0, w, h);

        // Tip offset is 0.7% of screen height, scaled. It moves the portrait and the pivot up,
        // away from the pointer tip.
        tipOffset = Constants.ScreenHeight * 0.007f * ResourcesManager.Instance.ScaleFactor;

        //Calculate the portrait texture position within the indicator
        portraitOffset.x = (width - w) / 2.0f;
        portraitOffset.y = (height - h) / 2.0f - tipOffset;
    }


    //Update
    void Update() 
    {
        // Get a rectangle that represents the screen
        Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);

        // Get the position of the target in screen space
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(victimTransform.position);

        // Check to see if the screen position is within the screen rectangle
        if (screenRect.Contains(screenPosition))
        {
            alpha = 0;
            return;
        }
       
        // Calculate the middle of the screen
        float middleX = Screen.width / 2;
        float middleY = Screen.height / 2;

        // Subtract the middle of the screen from the position to get the screen positions relative to the middle.  
        screenPosition -= new Vector3(middleX, middleY, screenPosition.z);
        
        // Get the distance from the position to the middle of the screen
        distance = screenPosition.magnitude;

        // Calculate the x and y differences between the screen position and the edges of the screen
        float dx = middleX / Mathf.Abs(screenPosition.x);
        float dy = middleY / Mathf.Abs(screenPosition.y);

        // Find the minimum difference between the dx and dy and the distance to estimate where the screen positions intersect the screen rectangle
        float min = Mathf.Min(dx, dy);
        Vector3 offScreenPosition = min * screenPosition;
        float distanceOS = offScreenPosition.magnitude;
       
        // Add the middle back in to adapt the screen position back to screen space
        offScreenPosition += new Vector3(middleX, middleY, 0);

        // Calculate the angle to rotate the GUI around
        angle = Mathf.Atan2(-1 * screenPosition.x / distance, -1 * screenPosition.y / distance) * Mathf.Rad2Deg;
        
        // Make sure the angle is within 0-360 degrees
        if (angle < 0 )
        {
            angle = 360 + angle;
        }

        // Update the indicator position to the clamped off screen position
        indicatorRect.x = Mathf.Clamp(offScreenPosition.x, 0.0f,  Screen.width-indicatorRect.width);
        // Screen y grows upward and GUI y grows downward, hence the flip. The clamp keeps the
        // indicator at least HudHeight pixels below the top of the GUI.
        indicatorRect.y = Screen.height - Mathf.Clamp(offScreenPosition.y, indicatorRect.height, Screen.height - Constants.HudHeight);

        //Set the pivot point for the angle rotation
        pivot.x = indicatorRect.x + indicatorRect.width / 2;
        pivot.y = indicatorRect.y + indicatorRect.height / 2 - tipOffset;

        // Update the portrait texture position
        portraitRect.x = indicatorRect.x + portraitOffset.x;
        portraitRect.y = indicatorRect.y + portraitOffset.y;

        if (distance < distanceOS)
        {
            alpha = 0;
        } 
        else
        {
            // Fully opaque at the screen edge and fading to zero at four times the edge distance.
            // Example: with an edge distance of 400, a distance of 1000 gives (600/1200), so alpha
            // is 0.5.
            alpha = Mathf.Lerp(1, 0, (distance - distanceOS) / (distanceOS * 4 - distanceOS));
        }

        // Hide the indicator when the victim is too far away from the camera
        Vector3 cameraLocation = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0.5f, 5.0f));
        Vector3 victimToCameraVector = victimTransform.position - cameraLocation;
        float victimToCameraDistSqr = victimToCameraVector.sqrMagnitude;        
        
        if( victimToCameraDistSqr > cameraVictimMaxDistSqr )
        {
            alpha = 0f;
        }
    }


    //OnGUI
    void OnGUI()
    {
        //If we shouldnt be drawing the indicator, get out of here fast
        if (alpha == 0)
        {
            return;
        }

        //Only draw on the repaint to avoid visual artifacts
        if (Event.current.type != EventType.Repaint)
        {
            return;
        }

        //Store the old matrix value (So we can rotate back later)
        Matrix4x4 matrix = GUI.matrix;

        //Rotate the indicator around its pivot point
        GUIUtility.RotateAroundPivot(angle, pivot);
      
        //Set the global GUI color
        GUI.color = new Color(1f, 1f, 1f, alpha);

        // Draw the indicator
        GUI.DrawTexture(indicatorRect, indicatorTexture);

        //Reset the matrix so we can draw un-rotated
        GUI.matrix = matrix;
        
        //Draw the portrait on top of the indicator texture
        GUI.DrawTexture(portraitRect, portraitTexture);
        
        //Color back to white
        GUI.color = Color.white;
    }


    //Sets the victim for the indicator to follow and get information from
    public void SetVictim(Victim victim)
    {
        //Store the victim for later
        this.victim = victim;

        //Get references to useful transforms so we dont have to search for them every frame
        ghostFaceTransform = GameObject.Find("GhostFace").transform;
        victimTransform = victim.transform;

        //Get the indicator texture from the resources manager
        indicatorTexture = ResourcesManager.Instance.GetTexture("HUD/Pointer_Victim");

        //Get the victims portrait from the portrait manager so we can draw that on the indicator
        portraitTexture = ResourcesManager.Instance.GetTexture("HUD/Pointer_" + victim.GetVictimType().ToString());
    }

}
