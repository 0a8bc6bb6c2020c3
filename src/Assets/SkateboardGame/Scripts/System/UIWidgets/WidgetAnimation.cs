/*
 * Moves a point between a start and an end position over a fixed duration along an easing curve,
 * after an optional delay. Enter runs from start to end and Exit runs from end to start. Each
 * Update counts down the delay, then the remaining time, and writes the eased Position that Widget
 * reads after every step. Animating stays true until the remaining time reaches zero, so the final
 * step lands exactly on the target.
 */
using UnityEngine;

public class WidgetAnimation
{
    public enum EaseFunction
    {
        EaseOutQuad,
        EaseOutBounce
    }

    private enum Direction
    {
        Idle,
        MoveIn,
        MoveOut
    }

    private Vector2 position;
    private Vector2 startPosition;
    private Vector2 endPosition;

    private float animationDuration;

    private float enterDelay;
    private float exitDelay;

    private float animTime;
    private float animDelay;

    private EaseFunction easeFunction;

    private Direction direction;

    public WidgetAnimation( Vector2 startPosition, Vector2 endPosition, float duration )
        : this( startPosition, 0f, endPosition, 0f, duration, EaseFunction.EaseOutQuad )
    {
    }

    public WidgetAnimation( Vector2 startPosition, float enterDelay, Vector2 endPosition, float exitDelay, float duration )
        : this( startPosition, enterDelay, endPosition, exitDelay, duration, EaseFunction.EaseOutQuad )
    {
    }

    public WidgetAnimation( Vector2 startPosition, float enterDelay, Vector2 endPosition, float exitDelay, float duration, EaseFunction function )
    {
        this.startPosition = startPosition;
        this.endPosition = endPosition;
        this.animationDuration = duration;
        this.easeFunction = function;
        this.enterDelay = enterDelay;
        this.exitDelay = exitDelay;

        this.animTime = 0f;
        this.animDelay = 0f;

        direction = Direction.Idle;
    }

    /// <summary>
    /// Same timing and easing shifted by offset, so grouped children animate in step at their
    /// relative positions.
    /// </summary>
    public WidgetAnimation Clone( Vector2 offset )
    {
        return new WidgetAnimation( startPosition + offset, enterDelay, endPosition + offset, exitDelay, animationDuration, easeFunction );
    }

    public Vector2 Position
    {
        get
        {
            return position;
        }
    }

    public Vector2 StartPosition
    {
        get
        {
            return startPosition;
        }
    }

    public Vector2 EndPosition
    {
        get
        {
            return endPosition;
        }
    }

    public bool Animating
    {
        get
        {
            return direction != Direction.Idle;
        }
    }

    public void Enter()
    {
        // Position starts at the start point, so a delayed animation waits there.
        position = startPosition;
        direction = Direction.MoveIn;
        animTime = animationDuration;
        animDelay = enterDelay;
    }

    public void Exit()
    {
        position = endPosition;
        direction = Direction.MoveOut;
        animTime = animationDuration;
        animDelay = exitDelay;
    }

    public void Update( float deltaTime )
    {
        if( direction == Direction.Idle ) { return; }

        // The delay is used up first; the frame that finishes it also advances the animation by
        // the full deltaTime.
        animDelay -= deltaTime;
        if( animDelay > 0 )
        {
            return;
        }

        float time = 0f;

        animTime -= deltaTime;
        if( animTime < 0 )
        {
            animTime = 0;
        }

        if( animationDuration != 0 )
        {
            // A duration of 0 leaves time at 0 here, which becomes progress 1 below, so the
            // animation jumps to its target in one step.
            time = Mathf.Clamp01( animTime / animationDuration );
        }

        // Converts remaining time to progress: a duration of 0.5 with 0.25 left gives progress
        // 0.5, which EaseOutQuad turns into 75% of the distance.
        time = 1f - time;

        if( direction == Direction.MoveIn )
        {
            easePosition( ref startPosition, ref endPosition, time );
        }
        else
        {
            // Exit eases backwards, from endPosition to startPosition.
            easePosition( ref endPosition, ref startPosition, time );
        }

        if( animTime == 0 )
        {
            direction = Direction.Idle;
        }
    }

    private void easePosition( ref Vector2 start, ref Vector2 end, float time )
    {
        position.x = ease( start.x, end.x, time );
        position.y = ease( start.y, end.y, time );
    }

    private float ease( float start, float end, float amount )
    {
        switch( easeFunction )
        {
            case EaseFunction.EaseOutQuad:
                return EaseOutQuad( start, end, amount );
            case EaseFunction.EaseOutBounce:
                return EaseOutBounce( start, end, amount );
        }

        return 0f;
    }

    public static float EaseOutQuad( float start, float end, float amount )
    {
        amount = Mathf.Clamp( amount, 0f, 1f );
        // Equals start + (end-start)*(2t - t²): t = 0 gives start, t = 0.5 gives 75% of the
        // distance and t = 1 gives end, slowing as it arrives.
        return -( end - start ) * amount * amount + 2f * ( end - start ) * amount + start;
    }

    public static float EaseOutBounce( float start, float end, float amount )
    {
        amount = Mathf.Clamp( amount, 0f, 1f );
        // Piecewise parabolas that reach the end and fall back short of it a few times. Amount 1
        // falls in the last branch and gives 0.015625 + 0.984375 = 1, so it finishes exactly at
        // end.
        if( amount < 0.36363637f )
        {
            return ( end - start ) * ( 7.5625f * amount * amount ) + start;
        }
        if( amount < 0.72727275f )
        {
            return ( end - start ) * ( 7.5625f * ( amount -= 0.54545456f ) * amount + 0.75f ) + start;
        }
        if( amount < 0.90909094f )
        {
            return ( end - start ) * ( 7.5625f * ( amount -= 0.8181818f ) * amount + 0.9375f ) + start;
        }

        return ( end - start ) * ( 7.5625f * ( amount -= 0.95454544f ) * amount + 0.984375f ) + start;
    }
}
