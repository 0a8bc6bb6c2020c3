/*
 * Base for immediate-mode GUI widgets. A small state machine of Hidden, Entering, Active and
 * Exiting drives each widget's position from an optional WidgetAnimation and handles touch only
 * while Active. Enter and Exit start the animated transitions, Show and Hide jump straight to the
 * end or start positions, and Update advances the current state each frame. Touch handling
 * converts screen touches to GUI coordinates, claims the touch through a static TouchedWidget
 * shared by every widget, and raises OnTouched when a touch is released inside the hit rectangle.
 */
using UnityEngine;

public abstract class Widget
{
    protected Vector2 position;

    public delegate void TouchHandler( Widget sender );
    public TouchHandler OnTouched;
    
    private bool isBeingTouched;

    protected float wobbleAmount;
    protected float rotationAngle;

    protected WidgetAnimation animation;

    protected enum State
    {
        Entering,
        Exiting,
        Active,
        Hidden
    }

    protected State state;

    public Widget()
    {
        animation = null;
        rotationAngle = 0f;
        state = State.Hidden;
        isBeingTouched = false;
    }

    public abstract void Draw();

    /// <summary>
    /// Shared by all widgets: while it points at one widget, every other widget's checkTouch
    /// returns early, so only one widget reacts to a touch at a time.
    /// </summary>
    public static Widget TouchedWidget = null;
    public abstract Rect GetHitRect();

    public string Name = string.Empty;

    public virtual void Update( float deltaTime )
    {
        switch( state )
        {
            case State.Hidden:
                break;
            case State.Entering:
                // animation is non-null here because Enter and Exit only switch to these states
                // when one is set.
                animation.Update( deltaTime );
                SetPosition( animation.Position );

                if( !animation.Animating )
                {
                    state = State.Active;
                }
                break;
            case State.Exiting:
                animation.Update( deltaTime );
                SetPosition( animation.Position );

                if( !animation.Animating )
                {
                    state = State.Hidden;
                }
                break;
            case State.Active:
                checkTouch();

                if( isBeingTouched )
                {
                    // Oscillates between 0.98 and 1.02; drawing code treats 0 as no wobble.
                    wobbleAmount = 1.0f + ( Mathf.Sin( Time.realtimeSinceStartup * 25 ) * 0.02f );
                }
                else
                {
                    wobbleAmount = 0.0f;
                }
                break;
        }
    }
    
    protected void checkTouch()
    {
        // Widgets without a touch handler never track touches, so GetIsBeingTouched stays false
        // for them.
        if( OnTouched == null ) { return; }
        if( TouchedWidget != null && TouchedWidget != this ) { return; }
        // Touch is processed only when the input is not a drag, a hold, or the release of a hold.
        bool doRest = !InputManager.isScreenDrag() && !InputManager.IsTouchHeld() && !InputManager.IsTouchHeldReleased();
        if( InputManager.isTouched() && doRest == true )
        {
            Vector2 touchedLocation = (Vector2)InputManager.getTouchLocation();
            // Flips y from bottom-up screen space to top-down GUI space and divides out the UI
            // scale factor, so the point can be compared with hit rectangles in unscaled GUI
            // units.
            touchedLocation.y = Screen.height - touchedLocation.y;
            touchedLocation /= ResourcesManager.Instance.ScaleFactor;
            Rect hitRect = GetHitRect();

            if( hitRect.Contains( touchedLocation ) )
            {
                TouchedWidget = this;
                isBeingTouched = true;
                // Runs on every frame the touch stays inside the hit rectangle, not just on the
                // first frame.
                OnTouchPress();
            }
            else
            {
                // Moving the touch off the widget clears the touching state without calling
                // OnTouchRelease, so no OnTouched fires later.
                isBeingTouched = false;
            }
        }
        else if( doRest == true )
        {
            // Any widget that runs this branch clears the claim for all widgets.
            TouchedWidget = null;
            if( isBeingTouched )
            {
                isBeingTouched = false;
                OnTouchRelease();

                Vector2 touchedLocation = (Vector2)InputManager.getTouchLocation();
                touchedLocation.y = Screen.height - touchedLocation.y;
                touchedLocation /= ResourcesManager.Instance.ScaleFactor;

                // OnTouched fires only if the release point is still inside the hit rectangle.
                if( GetHitRect().Contains( touchedLocation ) )
                {
                    OnTouched( this );                    
                }
            }
        }
    }

    public bool GetIsBeingTouched()
    {
        return isBeingTouched;
    }

    public Vector2 Position
    {
        get
        {
            return position;
        }
    }

    public virtual void SetPosition( Vector2 position )
    {
        this.position = position;
    }

    public virtual void SetAnimation( WidgetAnimation animation )
    {
        this.animation = animation;

        SetPosition( animation.Position );
        state = State.Hidden;
    }

    public virtual void SetRotation( float angle )
    {
        rotationAngle = angle;
    }

    public virtual void SetColor( Color color )
    {
    }

    public virtual Color GetColor()
    {
        return Color.white;
    }

    public virtual void Enter()
    {
        if( animation != null )
        {
            state = State.Entering;
            animation.Enter();

            SetPosition( animation.Position );
        }
        else
        {
            state = State.Active;
        }
    }

    public virtual void Exit()
    {
        // A hidden widget ignores Exit, so it does not replay the exit animation.
        if( state == State.Hidden ) { return; }

        if( animation != null )
        {
            state = State.Exiting;
            animation.Exit();

            SetPosition( animation.Position );
        }
        else
        {
            state = State.Hidden;
        }
    }

    public virtual void Show()
    {
        state = State.Active;
        if( animation != null )
        {
            SetPosition( animation.EndPosition );
        }
    }

    public virtual void Hide()
    {
        state = State.Hidden;
        if( animation != null )
        {
            SetPosition( animation.StartPosition );
        }
    }

    public virtual void OnTouchPress()
    {
    }

    public virtual void OnTouchRelease()
    {
    }

    public override string ToString()
    {
        return string.Format( "[Widget] {0}", Name );
    }

    public bool Visible
    {
        get
        {
            return state != State.Hidden;
        }
    }

    public bool Animating
    {
        get
        {
            return state == State.Entering || state == State.Exiting;
        }
    }
}
