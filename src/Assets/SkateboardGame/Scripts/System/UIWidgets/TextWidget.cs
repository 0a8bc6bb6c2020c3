/*
 * Draws a word-wrapped label of fixed size, with an optional drop shadow, scaled and rotated
 * around the label's centre. The constructor without a size measures the text with the font to get
 * one. SetPosition rebuilds the text rectangle, shadow rectangle and pivot from that size, so the
 * size chosen at construction stays in place when SetText changes the text.
 */
using UnityEngine;

public class TextWidget : Widget
{
    private GUIStyle style;
    private Rect textRect;
    private Rect shadowRect;
    private Color textColor;
    private Color shadowColor;
    private string text;
    private Vector2 size;
    private Vector2 pivot;
    private Vector2 scale;
    public bool TextShadow = false;

    public TextWidget( Font font, string text )
        : this( font, text, MeasureString( text, font ), 1.0f )
    {
    }

    public TextWidget( Font font, string text, Vector2 size )
        : this( font, text, size, 1.0f )
    {
    }

    public TextWidget( Font font, string text, Vector2 size, float scale )
    {
        this.text = text;
        this.size = size;
        this.scale = new Vector2( scale, scale );

        // Name is at most the first 15 characters of the text and is used by ToString.
        Name = text.Substring( 0, Mathf.Min( 15, text.Length ) );
        style = new GUIStyle();        
        style.font = font;
        style.wordWrap = true;

        textColor = Color.white;
        shadowColor = Color.black;

        SetPosition( Vector2.zero );
    }

    public int FontSizeChange
    {
        get
        {
            return style.fontSize;   
        }
        set
        {
            style.fontSize = value; 
        }
    }
    
    public override void SetPosition( Vector2 position )
    {
        base.SetPosition( position );
        textRect = new Rect( position.x, position.y, size.x, size.y );
        shadowRect = textRect;
        // The shadow sits 2 pixels right of and below the text.
        shadowRect.x += 2;
        shadowRect.y += 2;

        pivot = position + size / 2.0f;
    }

    public void SetPadding( RectOffset padding )
    {
        style.padding = padding;
    }

    public void SetAlignment( TextAnchor alignment )
    {
        style.alignment = alignment;
    }

    public override void SetColor( Color color )
    {
        base.SetColor( color );

        textColor = color;
        // Only the alpha is copied, so the shadow stays its own colour but fades along with the
        // text.
        shadowColor.a = color.a;
        style.normal.textColor = color;
    }

    public override Color GetColor()
    {
        return style.normal.textColor;
    }

    public virtual void SetText( string text )
    {
        this.text = text;
    }

    public virtual void SetScale( float scale )
    {
        this.scale = new Vector2( scale, scale );
    }

    public override Rect GetHitRect()
    {
        return textRect;
    }

    public override void Draw()
    {
        Matrix4x4 oldMatrix = GUI.matrix;

        // Scaling is applied before rotation, both around the label's centre, and the matrix is
        // restored at the end.
        if( scale != Vector2.one )
        {
            GUIUtility.ScaleAroundPivot( scale, pivot );
        }

        if( rotationAngle != 0 )
        {
            GUIUtility.RotateAroundPivot( rotationAngle, pivot );
        }

        if( TextShadow )
        {
            // The shared style is recoloured for the shadow pass, then set back to textColor for
            // the text drawn on top.
            style.normal.textColor = shadowColor;
            GUI.Label( shadowRect, text, style );
            style.normal.textColor = textColor;
            GUI.Label( textRect, text, style );
        }
        else
        {        
            GUI.Label( textRect, text, style );            
        }

        GUI.matrix = oldMatrix;
    }

    public static Vector2 MeasureString( string text, Font font )
    {
        // Uses a fresh style with the same font and wrapping, so the measured size does not depend
        // on any widget's padding, alignment or font size.
        GUIStyle style = new GUIStyle();
        style.font = font;
        style.wordWrap = true;

        return style.CalcSize(new GUIContent(text));
    }
}
