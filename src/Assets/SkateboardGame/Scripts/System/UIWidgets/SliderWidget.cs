/*
 * Draws a draggable knob over a background track and maps the knob's horizontal offset to a value
 * between a minimum and a maximum. Base Widget touch tracking decides whether the slider is
 * touched. Update then moves the knob by the touch's horizontal movement each frame and clamps it
 * between the left and right offsets. sliderPosition is where the knob is drawn, while
 * startPositionSlider is the committed position that GetValue reads and that the knob returns to
 * whenever no touch is active.
 */
using UnityEngine;

public class SliderWidget : Widget
{
    protected Texture2D texture;
    protected Texture2D backGround;
    protected Vector2 sliderPosition;
    protected float offsetLeft, offsetRight;
    protected float minimumValue, maximumValue;
    protected Vector2 previousTouchedPosition;
    /// <summary>
    /// Committed knob position, copied back into sliderPosition on every frame the slider is not
    /// touched.
    /// </summary>
    protected Vector2 startPositionSlider;
    private bool touchStarted;

	public SliderWidget (string textureName, string sliderName, float minValue, float maxValue)
	{
        texture = ResourcesManager.Instance.GetTexture( sliderName );
        backGround = ResourcesManager.Instance.GetTexture( textureName );
        this.Name = textureName.Substring( 0, Mathf.Min( 15, textureName.Length ) );
        // Centres the knob vertically using integer texture sizes. For example, a track 40 high
        // and a knob 61 high give (40-61)/2 = -10, so the taller knob overhangs above the track.
        sliderPosition.y = ( backGround.height - texture.height ) / 2;
        startPositionSlider.y = sliderPosition.y;
        minimumValue = minValue;
        maximumValue = maxValue;
        touchStarted = false;

        shapFunctionOn = false;
	}

    /// <summary>
    /// When true, dragging moves only the drawn knob without committing startPositionSlider, and
    /// Update raises no OnTouched at touch end. OnTouchRelease still commits the position when base
    /// touch tracking reports a release.
    /// </summary>
    public bool shapFunctionOn
    {
        get;
        set;
    }

    public override Rect GetHitRect()
    {
        // Union of the track and knob rectangles, so a knob that overhangs the track can still be
        // hit.
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

        minX = Mathf.Min( minX, position.x );
        minY = Mathf.Min( minY, position.y );
        maxX = Mathf.Max( maxX, position.x + backGround.width );
        maxY = Mathf.Max( maxY, position.y + backGround.height );

        minX = Mathf.Min( minX, position.x + sliderPosition.x );
        minY = Mathf.Min( minY, position.y + sliderPosition.y );
        maxX = Mathf.Max( maxX, position.x + sliderPosition.x + texture.width );
        maxY = Mathf.Max( maxY, position.y + sliderPosition.y + texture.height );

        return new Rect( minX, minY, maxX - minX, maxY - minY );
    }

    public override void OnTouchRelease()
    {
        base.OnTouchRelease();
        // Runs inside base.Update on release, before this class's Update copies
        // startPositionSlider back into sliderPosition, so the released knob stays where it was
        // let go.
        startPositionSlider = sliderPosition;
    }

    public virtual void SetSliderPosition( Vector2 sliderPosition )
    {
        this.sliderPosition = sliderPosition;
        this.startPositionSlider = this.sliderPosition;
    }

    public virtual void SetOffset( float leftOffset, float rightOffset )
    {
        this.offsetLeft = leftOffset;
        this.offsetRight = rightOffset;
        sliderPosition.x = leftOffset;
        startPositionSlider.x = leftOffset;
    }

    public virtual float GetValue()
    {
        // Worked example: a track 300 wide, a knob 40 wide and offsets of 10 and 10 give a range
        // of 240. A knob at x 130 gives percent (130-10)/240 = 0.5, which is 50 for values 0..100.
        float range = backGround.width - texture.width - offsetRight - offsetLeft;
        float percent = ( startPositionSlider.x - offsetLeft ) / range;
        return ( maximumValue - minimumValue ) * percent + minimumValue;
    }

    public virtual void SetValue( float sliderValue )
    {
        // Out-of-range values are ignored silently, and the knob stays where it was.
        if( sliderValue < minimumValue || sliderValue > maximumValue ) return;
        float percent = ( sliderValue - minimumValue ) / ( maximumValue - minimumValue );
        // Inverse of GetValue: with the same sizes, value 25 of 0..100 is percent 0.25 and places
        // the knob at 240*0.25+10 = 70.
        sliderPosition.x = ( backGround.width - texture.width - offsetRight - offsetLeft ) * percent + offsetLeft;
        startPositionSlider.x = sliderPosition.x;
    }

	public override void Update (float deltaTime)
	{
        base.Update( deltaTime );

        if( state == State.Active )
        {
            // This only becomes true through base checkTouch, which returns early when OnTouched
            // has no handler, so a slider without a handler never drags.
            if( GetIsBeingTouched() )
            {
                if( !touchStarted ) // Start of touch
                {
                    touchStarted = true;
                    // Starting a drag takes the knob's current position as the committed one.
                    startPositionSlider = sliderPosition;
                    previousTouchedPosition = (Vector2)InputManager.getTouchLocation();
                    previousTouchedPosition.y = Screen.width - previousTouchedPosition.y;
                }
                else // A touch is in progress
                {
                    Vector2 touchPosition = (Vector2)InputManager.getTouchLocation();
                    touchPosition.y = Screen.width - touchPosition.y;

                    // Only horizontal touch movement is applied; vertical movement is ignored.
                    sliderPosition.x += touchPosition.x - previousTouchedPosition.x;
                    previousTouchedPosition = touchPosition;

                    // Clamps the knob to the travel range from offsetLeft to track width minus
                    // knob width minus offsetRight.
                    if( sliderPosition.x < offsetLeft )
                    {
                        sliderPosition.x = offsetLeft;
                    }
                    else if( sliderPosition.x > backGround.width - texture.width - offsetRight )
                    {
                        sliderPosition.x = backGround.width - texture.width - offsetRight;
                    }
                }

                if( !shapFunctionOn)
                    startPositionSlider = sliderPosition;
            }
            else // No touch near
            {
                // It's the end of a touch
                if( touchStarted && !shapFunctionOn )
                {
                    OnTouched(this);
                }

                touchStarted = false;
                // Also runs when a touch drifts off the hit rectangle, so an uncommitted drag
                // returns to the committed position.
                sliderPosition = startPositionSlider;
            }
        }
    }

    public override void Draw()
    {
        Matrix4x4 oldMatrix = GUI.matrix;

        Vector2 pivot = position;
        pivot.x += backGround.width / 2;
        pivot.y += backGround.height / 2;
        GUIUtility.RotateAroundPivot( rotationAngle, pivot );
        GUI.DrawTexture( new Rect( position.x, position.y, backGround.width, backGround.height ), backGround );

        GUI.matrix = oldMatrix;

        if( wobbleAmount != 0 )
        {
            pivot = new Vector2( position.x + sliderPosition.x + texture.width / 2, position.y + sliderPosition.y + texture.height / 2 );
            // wobbleAmount is 0 when the knob is not touched, which here means no scaling at all
            // rather than a zero scale.
            GUIUtility.ScaleAroundPivot( new Vector2( wobbleAmount, wobbleAmount ), pivot );
        }

        GUIUtility.RotateAroundPivot( rotationAngle, pivot );
        GUI.DrawTexture( new Rect( position.x + sliderPosition.x, position.y + sliderPosition.y, texture.width, texture.height ), texture );
        GUI.matrix = oldMatrix;
    }
}
