/*
 * Combines child widgets into one widget that keeps each child at a fixed offset from the group's
 * position. Lifecycle, position, rotation and colour calls run on the group first and are then
 * passed to each child. A group animation is cloned for each child with that child's offset, so
 * all children move together. The group draws nothing itself: Draw only applies the group's touch
 * wobble around the union of the children's hit rectangles and draws each child under it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetGroup : Widget
{
    /// <summary>
    /// Stored by value, so removal matches entries by field equality on the child reference and its
    /// offset.
    /// </summary>
    struct GroupedWidget
    {
        public Vector2 RelativePosition;
        public Widget Widget;
    }

    private List<GroupedWidget> widgets = new List<GroupedWidget>();

    public WidgetGroup( string name )
    {
        Name = name;
    }

    public void AddWidget( Widget widget, Vector2 relativePosition )
    {
        GroupedWidget w;
        w.Widget = widget;
        w.RelativePosition = relativePosition;
        widgets.Add( w );
        // A child added after the group has an animation gets its own offset copy at once;
        // children added earlier get theirs in SetAnimation.
        if( animation != null )
        {
            widget.SetAnimation( animation.Clone( w.RelativePosition ) );
        }
    }

    public void RemoveWidget( Widget widget )
    {
        foreach( GroupedWidget widg in widgets )
        {
            if( widg.Widget == widget )
            {
                widgets.Remove( widg );
                // Breaking at once stops the enumeration after the list has changed, which List's
                // enumerator would reject.
                break;
            }
        }
    }

    public void RemoveAllWidgets()
    {
        widgets.Clear();
    }

    public override void Update( float deltaTime )
    {
        // The group's own state and touch are updated first, then each child runs its own state
        // machine and cloned animation.
        base.Update( deltaTime );

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Update( deltaTime );
        }
    }

    public override void Draw()
    {
        Matrix4x4 oldMatrix = GUI.matrix;

        if( wobbleAmount != 0 )
        {
            Rect hitRect = GetHitRect();
            Vector2 pivot = new Vector2( hitRect.x + hitRect.width / 2f, hitRect.y + hitRect.height / 2f );
            // Scaling GUI.matrix here applies to every child drawn below, and the matrix is
            // restored afterwards.
            GUIUtility.ScaleAroundPivot( new Vector2( wobbleAmount, wobbleAmount ), pivot );
        }

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Draw();
        }
        
        GUI.matrix = oldMatrix;
    }

    public override void Enter()
    {
        base.Enter();
        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Enter();
        }
    }

    public override void Exit()
    {
        base.Exit();
        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Exit();
        }
    }

    public override void Show()
    {
        base.Show();

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Show();
        }
    }

    public override void Hide()
    {
        base.Hide();

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.Hide();
        }
    }

    public override void SetAnimation( WidgetAnimation animation )
    {
        base.SetAnimation( animation );

        if( animation != null )
        {
            foreach( GroupedWidget widget in widgets )
            {
                widget.Widget.SetAnimation( animation.Clone( widget.RelativePosition ) );
            }
        }
    }

    public override void SetPosition( Vector2 position )
    {
        base.SetPosition( position );

        foreach( GroupedWidget widget in widgets )
        {
            // Example: a group at (100,50) with a child offset of (20,10) places the child at
            // (120,60).
            widget.Widget.SetPosition( position + widget.RelativePosition );
        }
    }

    public override void SetRotation( float angle )
    {
        base.SetRotation( angle );

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.SetRotation( angle );
        }
    }

    public override void SetColor( Color color )
    {
        base.SetColor( color );

        foreach( GroupedWidget widget in widgets )
        {
            widget.Widget.SetColor( color );
        }
    }

    public override Rect GetHitRect()
    {
        if( widgets.Count == 0 )
        {
            return new Rect( 0, 0, 0, 0 );
        }

        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

        foreach( GroupedWidget widget in widgets )
        {
            Rect r = widget.Widget.GetHitRect();

            // Children with zero or negative width, such as empty groups, are left out of the
            // union.
            if( r.width > 0 )
            {
                minX = Mathf.Min( minX, r.xMin );
                minY = Mathf.Min( minY, r.yMin );
                maxX = Mathf.Max( maxX, r.xMax );
                maxY = Mathf.Max( maxY, r.yMax );
            }
        }

        // True only when no child had a positive width, since the extremes were never updated.
        if( minX > maxX )
        {
            return new Rect( 0, 0, 0, 0 );
        }

        // Example: children at (0,0,100,50) and (80,40,60,30) give (0,0,140,70).
        return new Rect( minX, minY, maxX - minX, maxY - minY );
    }

    public override void OnTouchPress()
    {
        base.OnTouchPress();
    }

    public override void OnTouchRelease()
    {
        base.OnTouchRelease();
    }
}
