/*
 * Builds the in-game top bar and hosts the minimap and up to four skill buttons. The constructor
 * puts the map at the left edge. From the right edge inward it places pause, victim counter, score
 * and time, each item placed from the measured size of its neighbour to the right. Update
 * refreshes the time, counters, score and multiplier once per whole second. IsHUDTouched turns
 * taps on the map or pause areas into MapCornerTouched or PauseCornerTouched, and it reports
 * touches on skills so the caller can tell the touch belongs to the HUD.
 */
using UnityEngine;

public class HUDMenu : Menu
{
	HUDWidget timeWidget;
	HUDWidget victimWidget;
    MapWidget mapWidget;
	TextWidget pauseText;
	TextWidget victimText;
    TextWidget victimCounterText;
    TextWidget scoreAmountText;
    TextWidget timeCountText;
    TextWidget multiplyCountText;
    /// <summary>
    /// Indexed by the SpecialPower enum cast to int; empty slots stay null and are skipped wherever
    /// the array is walked.
    /// </summary>
    SpecialPowerWidget[] skillWidgets = new SpecialPowerWidget[4];
    /// <summary>
    /// Both hit boxes are in layout units and reach 1.4 times the bar height, so taps a little
    /// below the bar still count.
    /// </summary>
    Rect mapHitBox;
    Rect pauseHitBox;
    /// <summary>
    /// Starts at -1 so the first Update with a non-negative game time fills the texts.
    /// </summary>
    int lastSeconds = -1;

    public HUDMenu(MenuManager manager, int level) : base(manager)
    {
        Font digiFont = Constants.HudFont1;
        Font normalFont  = Constants.font;
        Font smallDigiFont = Constants.HudFont2;
        Font multiFont = Constants.ScoreEventFont;

		//Edges are offset to the right so the text isnt so close the the edge of the screen
		float edgeOffset = Constants.ScreenWidth * 0.04f;
		float textOffset = Constants.ScreenHeight * 0.005f;

        float widthRatio = Constants.ScreenWidth / 1024f;
		// edgeOffset is 4% of the width, scaled again by width/1024: on a 1024-wide screen it is
		// 40.96, on a 2048-wide screen 163.84.
		edgeOffset *= widthRatio;

        SpriteWidget DarkenMap = new SpriteWidget("Menu/Darken_Map");
        AddWidget(DarkenMap);

        mapWidget = new MapWidget(level);
        AddWidget(mapWidget);

        SpriteWidget hudBackground = new SpriteWidget("Menu/HUD/texture_background_hud");
        hudBackground.SetPosition(Vector2.zero);

        float backgroundScale = Constants.ScreenWidth / 1024f;
        hudBackground.SetScale(new Vector2(backgroundScale, backgroundScale));

        AddWidget(hudBackground);

        //map widget on the left
        SpriteWidget mapTexture = new SpriteWidget("Menu/HUD/texture_icon_map");
        mapTexture.SetPosition(new Vector2(0, -mapTexture.GetHitRect().height * 0.15f));
        AddWidget(mapTexture);
        Vector2 mapSize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Map"), digiFont);
        TextWidget mapText = new TextWidget(digiFont, Localization.GetString("TEXT_HUD_Map"), mapSize);
        mapText.SetColor(new Color(1f, 1f, 1f));
        // Texts are centred vertically on the bar and pushed down by twice textOffset, which is
        // 0.5% of the screen height.
        mapText.SetPosition(new Vector2(mapTexture.GetHitRect().width, (hudBackground.GetHitRect().height - mapSize.y) / 2 + textOffset * 2));
        AddWidget(mapText); 
        // The map tap area starts at the left edge and covers the icon and its label.
        mapHitBox = new Rect(0, 0, mapTexture.GetHitRect().width + mapSize.x, hudBackground.GetHitRect().height * 1.4f);

        //Pause on the Right
        SpriteWidget pauseTexture = new SpriteWidget("Menu/HUD/texture_icon_pause");
        // An extra "W" is measured so the pause box is one glyph wider than its label, which keeps
        // the text off the right edge.
        Vector2 pauseSize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Pause") + "W", digiFont);
        pauseText = new TextWidget(digiFont, Localization.GetString("TEXT_HUD_Pause"), pauseSize);
        pauseText.SetColor(new Color(0.7f, 0.7f, 0.7f ));
        pauseText.SetPosition(new Vector2(Constants.ScreenWidth - pauseSize.x, (hudBackground.GetHitRect().height - pauseSize.y) / 2 + textOffset * 2));
        AddWidget(pauseText);
        pauseTexture.SetPosition(new Vector2(Constants.ScreenWidth - pauseSize.x - pauseTexture.GetHitRect().width, (hudBackground.GetHitRect().height - pauseTexture.GetHitRect().height) / 2));
        AddWidget(pauseTexture);
        // Starts at the pause icon's left edge and spans the icon plus the label, ending at the
        // screen's right edge.
        pauseHitBox = new Rect(pauseTexture.GetHitRect().x, 0, pauseTexture.GetHitRect().width + pauseSize.x, hudBackground.GetHitRect().height * 1.4f);
        
        //Victim counter
        SpriteWidget victimTexture = new SpriteWidget("Menu/HUD/texture_icon_victims");
        Vector2 victimSize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Victim") + "00/2", digiFont);
        // The four spaces leave a gap where victimCounterText, in another font, shows the kill
        // count; the total follows the slash.
        string victimString = string.Format(Localization.GetString("TEXT_HUD_Victim") + "    /{0}", GameStateManager.Instance.VictimCount);
        victimText = new TextWidget(digiFont, victimString, victimSize);
        victimText.SetColor(new Color(0.7f, 0.7f, 0.7f));
        // Placed left of the whole pause area with an edgeOffset gap, which is the first step of
        // the right-to-left chain.
        Vector2 victimPosition = new Vector2(Constants.ScreenWidth - pauseHitBox.width - edgeOffset - victimSize.x, (hudBackground.GetHitRect().height - victimSize.y) / 2 + textOffset * 2);
        victimText.SetPosition(victimPosition);
        AddWidget(victimText);

        victimTexture.SetPosition(new Vector2(victimPosition.x - victimTexture.GetHitRect().width, (hudBackground.GetHitRect().height - victimTexture.GetHitRect().height) / 2));
        AddWidget(victimTexture);

        Vector2 victimCounterSize = TextWidget.MeasureString("9", normalFont);
        victimCounterText = new TextWidget(normalFont, "2", victimCounterSize);
        victimCounterText.SetColor(new Color(1f, 1f, 1f));
        // The kill count starts after the label width plus half a "0", landing in the gap left by
        // the spaces.
        victimCounterText.SetPosition(new Vector2(victimPosition.x + TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Victim"), digiFont).x * 1 + TextWidget.MeasureString("0", digiFont).x / 2, (hudBackground.GetHitRect().height - victimCounterSize.y) / 2));
        AddWidget(victimCounterText);

        //Score
        Vector2 scoreAmountSize = TextWidget.MeasureString("00000", digiFont);
        scoreAmountText = new TextWidget(digiFont, "00000", scoreAmountSize);
        scoreAmountText.SetColor(new Color(1f, 1f, 1f));
        // Each group repeats one pattern: the value sits left of the previous icon minus
        // edgeOffset, its label left of the value, and its icon left of the label.
        Vector2 scorePosition = new Vector2(victimTexture.GetHitRect().x - edgeOffset - scoreAmountSize.x, (hudBackground.GetHitRect().height - victimSize.y) / 2 + textOffset * 2);
        scoreAmountText.SetPosition(scorePosition);
        AddWidget(scoreAmountText);

        SpriteWidget scoreTexture = new SpriteWidget("Menu/HUD/texture_icon_score");
		Vector2 scoreSize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Score") + "0", digiFont);
		TextWidget score = new TextWidget(digiFont, Localization.GetString("TEXT_HUD_Score") + " ", scoreSize);
        score.SetColor(new Color(0.7f, 0.7f, 0.7f));
        score.SetPosition(new Vector2(scorePosition.x - scoreSize.x, (hudBackground.GetHitRect().height - victimSize.y) / 2 + textOffset * 2));
        AddWidget(score);

        Vector2 scoreTexturePosition = new Vector2(scorePosition.x - scoreSize.x - scoreTexture.GetHitRect().width - Constants.ScreenWidth * 0.001f, (hudBackground.GetHitRect().height - scoreTexture.GetHitRect().height) / 2);
        scoreTexture.SetPosition(scoreTexturePosition);
        AddWidget(scoreTexture);

        //Time
        Vector2 timeCountSize = TextWidget.MeasureString(" 00:00", digiFont);
        // Measured with a leading space to match the " 00:00" format that Update writes.
        timeCountText = new TextWidget(digiFont, "00:00", timeCountSize);
        timeCountText.SetColor(new Color(1f, 1f, 1f));
        Vector2 timePosition = new Vector2(scoreTexture.GetHitRect().x - edgeOffset - timeCountSize.x, (hudBackground.GetHitRect().height - victimSize.y) / 2 + textOffset * 2);
        timeCountText.SetPosition(timePosition);
        AddWidget(timeCountText);

        SpriteWidget timeTexture = new SpriteWidget("Menu/HUD/texture_icon_time");
        Vector2 timeSize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Time") + " ", digiFont);
        TextWidget time = new TextWidget(digiFont, Localization.GetString("TEXT_HUD_Time") + " ", timeSize);
        time.SetColor(new Color(0.7f, 0.7f, 0.7f));
        time.SetPosition(new Vector2(timePosition.x  - timeSize.x, (hudBackground.GetHitRect().height - timeSize.y) / 2 + textOffset * 2));
        AddWidget(time);

        Vector2 timeTexturePosition = new Vector2(timePosition.x - timeSize.x - timeTexture.GetHitRect().width, (hudBackground.GetHitRect().height - timeTexture.GetHitRect().height) / 2);
        timeTexture.SetPosition(timeTexturePosition);
        AddWidget(timeTexture);

        Vector2 multiplySize = TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Multiply") + " x99", digiFont);
        TextWidget multiplyText = new TextWidget(smallDigiFont, Localization.GetString("TEXT_HUD_Multiply"), multiplySize);
        // The multiplier sits under the score label, shifted right by one "S" and overlapping the
        // label's bottom by a quarter of its own height.
        multiplyText.SetPosition(new Vector2(score.GetHitRect().x + TextWidget.MeasureString("S", digiFont).x, score.GetHitRect().yMax - multiplySize.y / 4));
        multiplyText.SetColor(new Color(0.7f, 0.7f, 0.7f));
        AddWidget(multiplyText);

        multiplyCountText = new TextWidget(multiFont, "x2", multiplySize);
        // The value follows the label's width in smallDigiFont, the font the label is drawn in,
        // while multiplySize was measured in digiFont.
        multiplyCountText.SetPosition(new Vector2(multiplyText.GetHitRect().x + TextWidget.MeasureString(Localization.GetString("TEXT_HUD_Multiply") + " ", smallDigiFont).x, score.GetHitRect().yMax - multiplySize.y / 3));
        multiplyCountText.SetColor(new Color(1f, 1f, 1f));
        AddWidget(multiplyCountText);

        skillWidgets[(int)SpecialPower.Invisibility] = new SpecialPower_Ghost();
        skillWidgets[(int)SpecialPower.Spectre] = new SpecialPower_Spectre();
        skillWidgets[(int)SpecialPower.Zombie] = new SpecialPower_Zombie();
        skillWidgets[(int)SpecialPower.PhoneCall] = new SpecialPower_PhoneCall();
        // The bound 4 matches the array length; only skills that were created are added as
        // children.
        for (int i = 0; i < 4; i++)
        {
            if (skillWidgets[i] != null)
            {
                AddWidget(skillWidgets[i]);
            }
        }
    }

    public void PauseCornerTouched()
    {
        GameStateManager.Instance.ToggleGame();
    }

    public void MapCornerTouched()
    {
        // The map only toggles during play, while pause calls ToggleGame in any state.
        if (GameStateManager.Instance.CurrentState != GameStateManager.GameState.Play)
            return;

        mapWidget.ToggleDisplay();
    }    

    public override void Update(float deltaTime)
    {
        // Back acts as the pause corner and skips the rest of the update for that frame, including
        // the base widget updates.
        if (InputManager.isBackPressed())
        {
            PauseCornerTouched();
        }
        else
        {
            base.Update(deltaTime);

            GameStateManager gsm = GameStateManager.Instance;

            // Texts are rebuilt only when the whole-second value changes, e.g. 125.7 seconds gives
            // 125 and shows " 02:05". The victim and score texts refresh on the same
            // once-per-second check.
            int totalSeconds = (int)gsm.GameTime;
            if (lastSeconds != totalSeconds)
            {
                lastSeconds = totalSeconds;
                int minutes = totalSeconds / 60;
                int seconds = totalSeconds % 60;
                string timeText = string.Format(" {0:00}:{1:00}", minutes, seconds);
                timeCountText.SetText(timeText);
                string victimString = string.Format(Localization.GetString("TEXT_HUD_Victim") + "    /{0}", GameStateManager.Instance.VictimCount);
                victimText.SetText(victimString);
                victimCounterText.SetText(gsm.VictimsKilled.ToString());
                scoreAmountText.SetText(GameStateManager.Instance.Score.TotalScore.ToString());
                multiplyCountText.SetText("x" + gsm.Score.ScoreMultiplier);
            }
        }
    }

    public bool IsHUDTouched()
    {
        // Only a plain tap counts for map and pause: drags, holds and hold releases are all
        // excluded.
        bool isPressed = !InputManager.isScreenDrag() && !InputManager.IsTouchHeld() && !InputManager.IsTouchHeldReleased();
        if (InputManager.isTouched())
        {
            Vector2 P = InputManager.getTouchLocation();
            // Flips y so it counts from the top and divides by ScaleFactor to reach the hit boxes'
            // layout units: screen height 768, touch y 700 and factor 2 give y 34.
            P.y = Screen.height - P.y;
            P = P / ResourcesManager.Instance.ScaleFactor;

            if (mapHitBox.Contains(P) && isPressed)
            {
                MapCornerTouched();
                return true;
            }
            if (pauseHitBox.Contains(P) && isPressed)
            {
                PauseCornerTouched();
                return true;
            }

            // Touches on a skill only return true. The skill reacts through the OnTouched handler
            // it registered, and the caller learns that the touch belongs to the HUD.
            for (int i = 0; i < 4; i++)
            {
                if (skillWidgets[i] != null)
                {
                    if (skillWidgets[i].GetHitRect().Contains(P))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void UpdateMiniMap()
    {
        // Lets game code refresh the minimap's victim snapshot after the spawn list changes.
        mapWidget.UpdateVictimList();
    }

    public void ShowMap()
    {
        mapWidget.ShowMap();
    }
}
