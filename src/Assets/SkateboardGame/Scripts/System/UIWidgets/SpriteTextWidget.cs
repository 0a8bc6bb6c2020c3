/*
 * Groups a sprite with a text label laid over it. The text box takes the sprite's hit size, is
 * inset by padding, is centred, and sits at textOffset from the group's origin.
 */
using UnityEngine;

public class SpriteTextWidget : WidgetGroup
{
    public SpriteWidget SpriteWidget;
    public TextWidget TextWidget;
    
    public SpriteTextWidget( Font font, string text, string textureName )
        : this( font, text, textureName, Vector2.zero)
    {
    }

    public SpriteTextWidget( Font font, string text, string textureName, Vector2 textOffset )
        : base( "SpriteTextWidget" )
    {
        this.SpriteWidget = new SpriteWidget( textureName );

        Rect spriteHitRect = SpriteWidget.GetHitRect();
        this.TextWidget = new TextWidget( font, text, new Vector2( spriteHitRect.width, spriteHitRect.height ) );

        // RectOffset order is left, right, top, bottom: 40 on the sides and the bottom, none on
        // top.
        RectOffset padding = new RectOffset( 40, 40, 0, 40 );
        TextWidget.SetPadding( padding );
        TextWidget.SetAlignment( TextAnchor.MiddleCenter );

        AddWidget( SpriteWidget, Vector2.zero );
        AddWidget( TextWidget, textOffset );
    }
}
