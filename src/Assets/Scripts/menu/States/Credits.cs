/*
 * Scrolling credits screen. The constructor adds one full-width text line for each localized
 * title, name or blank spacer. Update moves the whole column up at a fixed speed, stacking lines
 * in the order they were added. A first touch, or the last line leaving the top, returns to the
 * main menu through the menu manager, and Enter resets the scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class Credits : Menu {

    SoundFile buttonClickSound;
    float pos;
    List<TextWidget> texts = new List<TextWidget>();
    Font font;
    Font fontBold;

    public Credits(MenuManager manager) :
	    base(manager)
	{
        font = Constants.LvlVicMenuFont;
        fontBold = Constants.LvlVicMenuFontBold;
        float lineHeight = TextWidget.MeasureString("W", font).y;
        Vector2 unit = new Vector2(Constants.ScreenWidth, 0);

        buttonClickSound = new SoundFile("Audio/button_click_07", null, false);

        //background
        SpriteWidget Background = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
        AddWidget(Background);
        // Each section is a bold title, then its names in the regular font, then a blank line. The
        // call order here is the top-to-bottom order on screen.
        addTitle(Localization.GetString("CREDITS_Title1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title2"));
        addName(Localization.GetString("CREDITS_Title2_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title3"));
        addName(Localization.GetString("CREDITS_Title3_Name1"));
        addName(Localization.GetString("CREDITS_Title3_Name2"));
        addName(Localization.GetString("CREDITS_Title3_Name3"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title4"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title5"));
        addName(Localization.GetString("CREDITS_Title5_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title6"));
        addName(Localization.GetString("CREDITS_Title6_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title7"));
        addName(Localization.GetString("CREDITS_Title7_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title8"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title9"));
        addName(Localization.GetString("CREDITS_Title9_Name1"));
        addName(Localization.GetString("CREDITS_Title9_Name2"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title10"));
        addName(Localization.GetString("CREDITS_Title10_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title11"));
        addName(Localization.GetString("CREDITS_Title11_Name1"));
        addName(Localization.GetString("CREDITS_Title11_Name2"));
        addName(Localization.GetString("CREDITS_Title11_Name3"));
        addName(Localization.GetString("CREDITS_Title11_Name4"));
        addName(Localization.GetString("CREDITS_Title11_Name5"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title12"));
        addName(Localization.GetString("CREDITS_Title12_Name1"));
        addName(Localization.GetString("CREDITS_Title12_Name2"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title13"));
        addName(Localization.GetString("CREDITS_Title13_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title14"));
        addName(Localization.GetString("CREDITS_Title14_Name1"));
        addName(Localization.GetString("CREDITS_Title14_Name2"));
        addName(Localization.GetString("CREDITS_Title14_Name3"));
        addName(Localization.GetString("CREDITS_Title14_Name4"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title15"));
        addName(Localization.GetString("CREDITS_Title15_Name1"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title16"));
        addName(Localization.GetString("CREDITS_Title16_Name1"));
        addName(Localization.GetString("CREDITS_Title16_Name2"));
        addName(Localization.GetString("CREDITS_Title16_Name3"));
        addName(Localization.GetString("CREDITS_Title16_Name4"));
        addName(Localization.GetString("CREDITS_Title16_Name5"));
        addName(Localization.GetString("CREDITS_Title16_Name6"));
        addWhiteLine();

        addTitle(Localization.GetString("CREDITS_Title17"));
        addName(Localization.GetString("CREDITS_Title17_Name1"));
        addName(Localization.GetString("CREDITS_Title17_Name2"));
        addName(Localization.GetString("CREDITS_Title17_Name3"));
        addName(Localization.GetString("CREDITS_Title17_Name4"));
        addName(Localization.GetString("CREDITS_Title17_Name5"));
        addName(Localization.GetString("CREDITS_Title17_Name6"));
        addName(Localization.GetString("CREDITS_Title17_Name7"));
        addName(Localization.GetString("CREDITS_Title17_Name8"));
        addName(Localization.GetString("CREDITS_Title17_Name9"));
        addName(Localization.GetString("CREDITS_Title17_Name10"));
        addName(Localization.GetString("CREDITS_Title17_Name11"));
        addName(Localization.GetString("CREDITS_Title17_Name12"));
        addName(Localization.GetString("CREDITS_Title17_Name13"));
        // The final section has no trailing blank line, so its last name is the line whose exit
        // ends the credits.
        addName(Localization.GetString("CREDITS_Title17_Name14"));
    }

    void addTitle(string title)
    {
        addLine(title, true);
    }

    void addName(string name)
    {
        addLine(name, false);
    }

    void addWhiteLine()
    {
        addLine(string.Empty, false);
    }

    /// <summary>
    /// Shared by addTitle, addName and addWhiteLine. Every line is the screen width wide and one
    /// "W" tall in its font, so an empty spacer still takes a full line height.
    /// </summary>
    void addLine(string line, bool bolded)
    {
        Font f = font;
        if (bolded)
            f = fontBold;

        Vector2 size = new Vector2(Constants.ScreenWidth, TextWidget.MeasureString("W", f).y);
        TextWidget text = new TextWidget(f, line, size);
        text.SetAlignment(TextAnchor.UpperCenter);
        text.SetColor(Color.white);
        text.TextShadow = true;
        AddWidget(text);
        // Kept in texts as well as added as a child, because Update positions the lines through
        // this list.
        texts.Add(text);
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // The scroll speed is 75 units per second: after 4 seconds pos is 300, so on a 768-high
        // screen the first line sits at y 468.
        pos += deltaTime * 75;
        float curPos = Constants.ScreenHeight - pos;

        foreach(TextWidget text in texts)
        {            
            // Each line is centred by its hit-rect width, and the next line starts where this
            // one's height ends, so the column has no gaps.
            text.SetPosition(new Vector2(Constants.ScreenWidth / 2 - text.GetHitRect().width / 2, curPos));
            curPos += text.GetHitRect().height;
        }

        // Any first touch skips the rest of the credits.
        if (InputManager.isFirstTouch())
        {
            buttonClickSound.Play();
            ((MainMenuManager)manager).MenuStateManager.MainMenu();
        }

        // The list is never empty because the constructor always adds lines. The credits end once
        // the last line's bottom edge is above the top of the screen.
        Rect lastText = texts[texts.Count - 1].GetHitRect();

        if (lastText.y + lastText.height < 0)
        {
            ((MainMenuManager)manager).MenuStateManager.MainMenu();
        }
    }

    public override void Enter()
    {
        base.Enter();

        foreach (TextWidget text in texts)
        {
            text.Enter();
        }

        // Resetting pos restarts the scroll from the bottom each time the screen is entered.
        pos = 0;
    }
}
