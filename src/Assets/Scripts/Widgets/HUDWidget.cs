/*
 * Builds a HUD label from an optional background sprite and two copies of the same text, a black
 * shadow and a white foreground, which SetAlignment and SetText keep in step.
 */
using UnityEngine;

public class HUDWidget : WidgetGroup
{
	SpriteWidget backgroundSprite;
	TextWidget textWidget;
    TextWidget shadowText;

	public HUDWidget(Font font, string text, string background, float xPos) : base("HUDWidget")
	{
		Rect hitRect;

		if (background.Length != 0) 
		{
			backgroundSprite = new SpriteWidget(background);
			hitRect = backgroundSprite.GetHitRect();
			// With a background, xPos is treated as the centre and moves left by half the sprite
			// width, e.g. 200 with a 100-wide sprite gives 150.
			xPos -= (hitRect.width/2);

			AddWidget(backgroundSprite, Vector2.zero);

		} 
		else 
		{
			Vector2 measure = TextWidget.MeasureString(text, font);
			// Without a background the box is as wide as the measured text and a fixed 124 tall,
			// and xPos stays the left edge.
			hitRect = new Rect(0, 0, measure.x, 124);
		}

        Vector2 textAdjust = new Vector2(-2, -2);
        Vector2 offsetDistance = new Vector2(0, -15);
        shadowText = new TextWidget(font, text, new Vector2(hitRect.width, hitRect.height), 0.7f);
        shadowText.SetAlignment(TextAnchor.UpperCenter);
        shadowText.SetColor(Color.black);
        AddWidget(shadowText, offsetDistance);

        textWidget = new TextWidget(font, text, new Vector2(hitRect.width, hitRect.height), 0.7f);
		textWidget.SetAlignment(TextAnchor.UpperCenter);
		textWidget.SetColor(Color.white);
		// The white text sits at (-2,-17) against the shadow's (0,-15), so the shadow shows 2
		// units right of it and 2 below.
		AddWidget(textWidget, offsetDistance + textAdjust);

		SetPosition(new Vector2(xPos, 0));
	}

	public void SetAlignment(TextAnchor anchor)
	{
		textWidget.SetAlignment(anchor);
        shadowText.SetAlignment(anchor);
	}

	public void SetText(string text)
	{
		textWidget.SetText(text);
        shadowText.SetText(text);
	}

	public override void Draw()
	{
		wobbleAmount = 0;
		base.Draw();
	}
}
