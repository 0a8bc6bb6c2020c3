/*
 * Shows a short tip in a panel near the top of the screen and hides it by itself after a fixed
 * time. SetTip picks the text and restarts the countdown; Update enters the panel when asked,
 * counts down and schedules the exit once time runs out.
 */
using System;
using UnityEngine;


public class TipMenu : Menu
{
    public enum Tip
    {
        SkillZombie,      
        SkillGhost,        
        SkillPhone,        
        SkillSpectre,      
        Scare,             
        Kill,              
        LightSwitch,      
        CutPhoneLine,       
        CutPowerLine,       
        CopSpawned,         
        CopSeesYou,    
		
		TutorialTip1,
		TutorialTip2,
		TutorialTip3
    }

    TextWidget  tipTextWidget;
    bool        exitCalled;
    float       visibleDuration;

    public TipMenu(MenuManager manager) : base(manager)
    {
        Font menuFont  = Constants.LvlVicMenuFont; 
        Font boldFont  = Constants.LvlVicMenuFontBold; 

        WidgetGroup group = new WidgetGroup("Panel");

        SpriteWidget spriteWidget = new SpriteWidget("QTE/texture_kill_achieved");
        group.AddWidget(spriteWidget, Vector2.zero);

        Rect dimensions = spriteWidget.GetHitRect();

        Vector2 topleft = new Vector2((Constants.ScreenWidth - dimensions.width) / 2, Constants.ScreenHeight * 0.25f - dimensions.height / 2);
        float titleWidth  = dimensions.width * 0.75f;
        // The text box is five times the height of a "W".
        float titleHeight = TextWidget.MeasureString("W", menuFont).y*5;

        tipTextWidget = new TextWidget(menuFont, string.Empty, new Vector2(titleWidth, titleHeight), 1);
        tipTextWidget.SetColor(new Color(1, 1, 1));
        Vector2 topLeftCorner = new Vector2((dimensions.width - titleWidth) / 2 + dimensions.width*0.1f, Constants.HudHeight);
        group.AddWidget(tipTextWidget, topLeftCorner);

        spriteWidget = new SpriteWidget("Menu/HUD/texture_icon_tutorial");
        group.AddWidget(spriteWidget, new Vector2(dimensions.width * 0.06f, (dimensions.height - spriteWidget.GetHitRect().height)/2));



        group.SetAnimation(new WidgetAnimation(topleft + new Vector2(Constants.ScreenWidth, 0), topleft, Constants.MenuAnimationTime));
        AddWidget(group);

        visibleDuration = 0;
        exitCalled      = false;
    }

    public override void Update(float deltaTime)
    {
        if (mustEnter == true)
        {
			// Requires a Score object in the scene: FindObjectOfType returns null otherwise and
			// the next call throws. Any events it is showing are cleared when the tip enters.
			Score currentScore = (Score)UnityEngine.Object.FindObjectOfType(typeof(Score));

    		if(currentScore.ShowingEvents())
			{
				currentScore.ClearAllEvents();
			}
			
            // enter widgets
            foreach (Widget w in widgets)
                w.Enter();

            // enter done
            mustEnter = false;
        }
        if (mustExit == true)
        {
            // exit all widgets
            foreach (Widget w in widgets)
                w.Exit();

            // exit done
            mustExit = false;
        }

        for (int idx = widgets.Count - 1; idx >= 0; --idx)
            widgets[idx].Update(deltaTime);	

        // The exit is only scheduled here and handled on the next Update; exitCalled stops it
        // being scheduled again while visibleDuration keeps falling below zero. Before any SetTip,
        // the starting duration of 0 schedules an exit on the first update.
        if (visibleDuration <= 0 && !exitCalled)
        {
            exitCalled      = true;
            mustExit        = true;
            visibleDuration = 0;
        }
		
		visibleDuration -= deltaTime;
    }

    public void SetTip(TipMenu.Tip tip)
    {
        // The key is "TIP_" plus the enum name, e.g. Tip.Kill reads "TIP_Kill". The duration is 3
        // seconds plus the slide-in time, e.g. 3.5 with an animation time of 0.5.
        string strTip = Localization.GetString("TIP_" + tip.ToString());
        visibleDuration = 3.0f + Constants.MenuAnimationTime;
        exitCalled      = false;
        tipTextWidget.SetText(strTip);
    }
}
