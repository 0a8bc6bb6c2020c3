/*
 * A sprite that sways sideways. Update advances a phase, and Draw shifts the draw rectangle by a
 * sine offset for that one draw call only, then restores it.
 */
using UnityEngine;

public class BouncingWidget : SpriteWidget
{
    public enum Direction
    {
        Left = -1,
        Right = 1
    }

    private float bounce;
    private float speed = 2f;
    private int distance = 5;

    private Direction direction;

    public BouncingWidget(string textureName, Direction direction) : base(textureName)
    {
        this.direction = direction;
    }

    public void ResetBounce()
    {
        bounce = 0;
    }

    public override void Update (float deltaTime)
    {
        base.Update (deltaTime);

        // At speed 2 the phase grows by 2π per second, so the widget makes one full swing of up to
        // 5 units each second.
        bounce += deltaTime * Mathf.PI * speed;
    }

    public override void Draw ()
    {
        float currentBounce = Mathf.Sin(bounce) * distance * (int)direction;

        drawRect.x += currentBounce;
        base.Draw ();
        drawRect.x -= currentBounce;
    }
}
