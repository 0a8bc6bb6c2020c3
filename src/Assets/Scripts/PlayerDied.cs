/*
 * Shows the game-over screen over a darkened backdrop: a tilted portrait with a page indicator, a
 * paper sheet with the game-over title and text, and retry and main-menu post-its. All of it lives
 * in one WidgetGroup that slides in from the right, so Update starts that group's enter and exit
 * animation rather than each widget's own. Entering stops the background music and plays the
 * game-over sound; exiting starts the music again.
 */
using UnityEngine;

public class PlayerDied : Menu
{
	public int levelNr;
    private SoundFile buttonClickSound;
    private SoundFile gameOverSound;
	
	private WidgetGroup generalGroupWidgetAnimation;
	
	private TextWidget pageIndicator;
	
	private Texture2D darken;
	
	
    public PlayerDied(MenuManager manager) : base(manager) 
    {
		darken = ResourcesManager.Instance.GetTexture("QTE/Darken");
	
        Font baseFont = Constants.font;
        Font boldFont = Constants.LvlVicMenuFontBold;
        string characterSprite = "GhostFace";
        SpriteWidget spriteWidget = new SpriteWidget("Menu/Portrait/" + characterSprite);
		
		// Per-axis portrait scale; its y factor is also applied to the hit rect height to get the
		// height used for vertical centring.
		Vector2 muliplierPortrait = new Vector2(1.1523438f, 1.2167969f);

        spriteWidget.SetScale(muliplierPortrait);
		
        string gameOverText = Localization.GetString("TEXT_GameOver");

        float heightPortrait = spriteWidget.GetHitRect().height * muliplierPortrait.y;
		
        // The portrait and info sheet share a top edge, both centred vertically by the portrait's
        // scaled height.
        Vector2 polaroidPosition = new Vector2( 0, (Constants.ScreenHeight - heightPortrait)/2);
		
		float rotatiePortret = -2.0f;

        Vector2 infoSheetPosition = new Vector2(Constants.ScreenWidth * 0.46f, (Constants.ScreenHeight - heightPortrait)/2);
		
        buttonClickSound = new SoundFile("Audio/button_click_07");
        gameOverSound = new SoundFile("Audio/GameOverSound");
		
		generalGroupWidgetAnimation = new WidgetGroup("generalAnimation");
		
		// The whole screen starts one screen width to the right and slides to the origin; children
		// are positioned relative to the group.
		generalGroupWidgetAnimation.SetAnimation(new WidgetAnimation(new Vector2(Constants.ScreenWidth,0.0f),Vector2.zero,Constants.MenuAnimationTime));
		
		SpriteTextWidget buttonWidget = null;
		
		spriteWidget.SetRotation (rotatiePortret);
	
		WidgetGroup polaroid = new WidgetGroup("Polaroid");
		
		polaroid.AddWidget(spriteWidget,Vector2.zero);

		pageIndicator = new TextWidget(baseFont, string.Empty, new Vector2(spriteWidget.GetHitRect().width * 0.2f, 50f));
		// The page indicator sits in the portrait's lower right, at 75% of its width and 85% of
		// its scaled height.
		polaroid.AddWidget(pageIndicator, new Vector2(spriteWidget.GetHitRect().width * 0.75f, heightPortrait * 0.85f));

        generalGroupWidgetAnimation.AddWidget(polaroid,polaroidPosition);
		
		TextWidget textWidget;
		
		// Infosheet
		
		WidgetGroup infosheet = new WidgetGroup("InfoSheet");
		
		SpriteWidget infoSheetSprite = new SpriteWidget("Menu/Frame_Victim_Paper");
		
		infoSheetSprite.SetInTexturePositionAndSize(new Vector2(17.0f, 0.0f),495.0f,512.0f);
		
        infosheet.AddWidget(infoSheetSprite, Vector2.zero);
		
		float offSetTop = infoSheetSprite.GetHitRect().height * 0.05f;
		
		textWidget = new TextWidget(Constants.MainMenuFont, Localization.GetString("TEXT_GameOverTitle"), new Vector2(infoSheetSprite.GetHitRect().width - 60,80));
		textWidget.SetAlignment(TextAnchor.MiddleLeft);
        infosheet.AddWidget(textWidget, new Vector2(infoSheetSprite.GetHitRect().width * 0.09f, offSetTop));

        textWidget = new TextWidget(baseFont, gameOverText, new Vector2(infoSheetSprite.GetHitRect().width - 60, infoSheetSprite.GetHitRect().height), 0.9f);
        textWidget.SetAlignment(TextAnchor.UpperLeft);
        infosheet.AddWidget(textWidget, new Vector2(infoSheetSprite.GetHitRect().width * 0.05f, infoSheetSprite.GetHitRect().height * 0.165f));

        generalGroupWidgetAnimation.AddWidget(infosheet,infoSheetPosition);
		
		// Postits buttons.
        buttonWidget = new SpriteTextWidget(baseFont, Localization.GetString("BUTTON_Retry"), "Menu/Button_Postit_Green");
        // Retry sits 47% across and 64% down the screen, and the main-menu button is placed
        // directly to its right.
        Vector2 topLeftCorner = new Vector2(Constants.ScreenWidth * 0.47f, Constants.ScreenHeight * 0.64f);
        buttonWidget.OnTouched += new Widget.TouchHandler(RetryLevel);
        generalGroupWidgetAnimation.AddWidget(buttonWidget, topLeftCorner);
		
        topLeftCorner.x += buttonWidget.SpriteWidget.GetHitRect().width;

        // back to main menu
        buttonWidget = new SpriteTextWidget(baseFont, Localization.GetString("BUTTON_BackMainMenu"), "Menu/Button_Postit_Yellow");
        buttonWidget.OnTouched += new Widget.TouchHandler(BackToMainMenu);
        generalGroupWidgetAnimation.AddWidget(buttonWidget, topLeftCorner);

        AddWidget(generalGroupWidgetAnimation);
    }
	
    /// <summary>
    /// pageNum is zero-based, so pageNum 0 with 3 pages passes 1 and 3 to the localized format.
    /// </summary>
    public void SetPageIndictor( int pageNum, int totalePage)
    {
        pageIndicator.SetText(string.Format(Localization.GetString("TEXT_PageIndication"),pageNum + 1, totalePage));
    }

    /// <summary>
    /// Replaces the base update: a pending enter shows every widget and starts the group's entry
    /// animation, a pending exit hides them and starts its exit animation. Each flag is cleared
    /// once handled, and widgets then update from last to first.
    /// </summary>
    public override void Update(float deltaTime)
    {
        System.Collections.Generic.List<Widget> widgets = GetWidgetList();

        if (mustEnter == true)
        {
            // enter widgets
            foreach (Widget w in widgets)
                w.Show();

            // enter all animations
            generalGroupWidgetAnimation.Enter();

            // enter done
            mustEnter = false;
        }
        if (mustExit == true)
        {
            // exit all widgets
            foreach (Widget w in widgets)
                w.Hide();

            // exit animations
            generalGroupWidgetAnimation.Exit();
            // exit done
            mustExit = false;
        }

        for (int idx = widgets.Count - 1; idx >= 0; --idx)
            widgets[idx].Update(deltaTime);
    }
	
	
	public override void Enter()
    {
        base.Enter();
		
		SoundFile.StopBackGroundMusic();
        gameOverSound.Play();
    }
	
	public override void Exit()
    {
        base.Exit();
	
		SoundFile.StartBackGroundMusic();

    }
	
	/// <summary>
	/// Darkens the full screen on every draw, whether or not the menu is visible, then draws the
	/// widgets.
	/// </summary>
	public override void Draw()
	{
        GUI.DrawTexture(new Rect(0,0,Constants.ScreenWidth, Constants.ScreenHeight), darken);
		
		base.Draw();
	}
	
    /// <summary>
    /// Casts the manager to VictimInfoMenuManager, while the retry and main-menu handlers cast it
    /// to InGameMenuManager; each throws InvalidCastException if the manager is of another type.
    /// </summary>
    public void Start(Widget sender)
    {
        buttonClickSound.Play();
        ((VictimInfoMenuManager)manager).MenuStateManager.LoadMenu(levelNr);
    }

	
    public void RetryLevel(Widget sender)
    {
        buttonClickSound.Play();
        ((InGameMenuManager)manager).GameStateManager.RetryLevel();
    }

    public void BackToMainMenu(Widget sender)
    {
        buttonClickSound.Play();
        ((InGameMenuManager)manager).GameStateManager.GotoMainMenu();
    }
	
	/// <summary>
	/// Puts an outside widget into this menu's list, so Update shows, hides and updates it along
	/// with the rest.
	/// </summary>
	public void AddExternWidget(Widget w)
	{
		AddWidget(w);
	}
	
	public void RemoveExternWidget(Widget w)
	{
		RemoveWidget(w);
	}
	
	/// <summary>
	/// Replaces the group's slide animation and shows the group, letting callers choose the
	/// direction of the switch.
	/// </summary>
	public void MenuSwitchAnimation(WidgetAnimation widgetAnimation)
	{
		generalGroupWidgetAnimation.SetAnimation(widgetAnimation);
		generalGroupWidgetAnimation.Show();
	}
}
