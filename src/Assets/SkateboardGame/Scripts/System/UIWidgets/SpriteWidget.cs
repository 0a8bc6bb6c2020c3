/*
 * Draws one texture, optionally tinted, scaled, mirrored and rotated, and can treat only a
 * sub-rectangle of it as content. SetOffset or SetInTexturePositionAndSize marks that content
 * area. SetPosition then places the content's corner, not the texture's, at the given point, and
 * GetHitRect reports only the content. The drawing rectangle and rotation pivot are cached, so
 * mirror flags change the drawing only at the next SetPosition or SetScale, and offsets move it
 * only at the next SetPosition.
 */
using UnityEngine;

public class SpriteWidget : Widget
{
    protected Texture2D texture;
    
    protected Vector2 pivot;
    protected Rect drawRect;
    protected Color color = Color.white;
    protected Vector2 scale = Vector2.one;
    protected GUIStyle guiStyle = new GUIStyle();
    /// <summary>
    /// Set by either content-area method and never cleared here.
    /// </summary>
    private bool biggerTextureThanActualContent;
    private float offsetLeft, offsetTop, offsetRight, offsetBottom;

    public SpriteWidget( string textureName )
    {
        texture = ResourcesManager.Instance.GetTexture( textureName );
        this.Name = textureName.Substring( 0, Mathf.Min( 15, textureName.Length ) );
        mirrorTextureHorizontal = false;
        mirrorTextureVertical = false;

        biggerTextureThanActualContent = false;
        offsetLeft = offsetTop = offsetBottom = offsetRight = 0.0f;
    }

    public bool mirrorTextureHorizontal
    {
        get;
        set;
    }

    public bool mirrorTextureVertical
    {
        get;
        set;
    }

    public override void SetPosition( Vector2 position )
    {
        if( biggerTextureThanActualContent )
        {
            // Shifts the texture up and left so the content's corner lands on position. With
            // content at (16,8), SetPosition(100,50) draws the texture at (84,42).
            base.SetPosition( position - new Vector2( offsetLeft, offsetTop ) );
        }
        else
        {
            base.SetPosition( position );
        }

        pivot = this.position;
        // Pivot is the texture centre at the current scale, used for rotation in Draw.
        pivot.x += texture.width * scale.x / 2;
        pivot.y += texture.height * scale.y / 2;

        calcDrawRect();
    }

    public void SetScale( Vector2 scale )
    {
        this.scale = scale;
        calcDrawRect();
    }

    public override void SetColor( Color color )
    {
        this.color = color;
    }

    public override Color GetColor()
    {
        return color;
    }

    public override Rect GetHitRect()
    {
        if( biggerTextureThanActualContent )
        {
            return GetActualContentRect();
        }

        return new Rect( position.x, position.y, texture.width, texture.height );
    }

    private Rect GetActualContentRect()
    {
        return new Rect( position.x + offsetLeft, position.y + offsetTop, texture.width - offsetLeft - offsetRight, texture.height - offsetTop - offsetBottom );
    }

    private void calcDrawRect()
    {
        float w = texture.width * scale.x;
        float h = texture.height * scale.y;

        if( mirrorTextureHorizontal && mirrorTextureVertical )
        {
            // A negative width or height makes GUI.DrawTexture flip the image, so the origin moves
            // to the far edge to cover the same area. For example, w 64 gives x = position.x+64
            // and width -64.
            drawRect = new Rect( position.x + w, position.y + h, -w, -h );
        }
        else if( mirrorTextureHorizontal && !mirrorTextureVertical )
        {
            drawRect = new Rect( position.x + w, position.y, -w, h );

        }
        else if( !mirrorTextureHorizontal && mirrorTextureVertical )
        {
            drawRect = new Rect( position.x, position.y + h, w, -h );
        }
        else
        {
            drawRect = new Rect( position.x, position.y, w, h );
        }
    }

    public override void OnTouchPress()
    {
        base.OnTouchPress();
    }

    public override void OnTouchRelease()
    {
        base.OnTouchRelease();
    }
    
    public void SetOffset( float left, float top, float right, float bottom )
    {
        biggerTextureThanActualContent = true;
        offsetLeft = left;
        offsetTop = top;
        offsetRight = right;
        offsetBottom = bottom;   
    }

    public void SetInTexturePositionAndSize( Vector2 InTexturePos, float ActualWidth, float ActualHeight )
    {
        biggerTextureThanActualContent = true;
        offsetLeft = InTexturePos.x;
        offsetTop = InTexturePos.y;
        // Example: a 128x128 texture with content at (16,8) sized 96x100 gives offsetRight 16 and
        // offsetBottom 20, so after SetPosition(100,50) the hit rectangle is (100,50,96,100).
        offsetRight = texture.width - offsetLeft - ActualWidth;
        offsetBottom = texture.height - offsetTop - ActualHeight;
    }

    public override void Draw()
    {
        Matrix4x4 oldMatrix = GUI.matrix;
        Color oldColor = GUI.color;

        // GUI.color tints the texture; both the colour and the matrix are restored afterwards so
        // later widgets draw unaffected.
        GUI.color = color;

        if( rotationAngle != 0 )
        {
            GUIUtility.RotateAroundPivot( rotationAngle, pivot );
        }

        GUI.DrawTexture( drawRect, texture );

        GUI.color = oldColor;
        GUI.matrix = oldMatrix;
    }
}
