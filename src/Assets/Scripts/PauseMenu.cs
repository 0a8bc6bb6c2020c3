/*
 * Builds the in-game pause screen: a darkened backdrop, a paper panel with music and effects
 * volume sliders, an OpenFeint button, three post-it buttons (back to menu, restart, continue) and
 * a kill-style carousel browsed with previous and next arrows. Every piece slides in from one
 * screen width to the right over Constants.MenuAnimationTime. The carousel groups and arrow
 * buttons are never passed to AddWidget, so Update and Draw drive them by hand, and only while the
 * entering group is visible. The slider handlers write new volumes straight into Constants and
 * Settings, and each post-it handler saves Settings once if a volume moved.
 */
using UnityEngine;

public class PauseMenu : Menu
{
    private SoundFile buttonClickSound;

    private SliderWidget musicSlider;
    private SliderWidget fxSlider;
	
	private Texture2D darkenedTexture;
	
	/// <summary>
	/// Width of the panel's hit rect, cached so SetKillStyleGroup can size and place the carousel
	/// text relative to the panel.
	/// </summary>
	private float width;
	
	/// <summary>
	/// Zero-based index of the kill style on screen; the carousel title shows it plus one.
	/// </summary>
	private int killStyleNumber;
	
	private BouncingWidget previousButton;
	private BouncingWidget nextButton;
	
	/// <summary>
	/// killStyleGroupEnter is the group on screen or sliding in; killStyleGroupExit holds the
	/// previous one while it slides out, and is null after Exit.
	/// </summary>
	private WidgetGroup killStyleGroupEnter;
	private WidgetGroup killStyleGroupExit;
	
	/// <summary>
	/// Carousel slots one screen width to either side of killStylePosition; groups slide between
	/// these and the centre.
	/// </summary>
	private Vector2 	rightKillStylePosition;
	private Vector2 	leftKillStylePosition;
	
	private Vector2 killStylePosition;
	
	/// <summary>
	/// Set by either volume handler so that leaving through a post-it button writes Settings only
	/// when something changed.
	/// </summary>
	private bool soundChanged;
	
    public PauseMenu(MenuManager manager) : base(manager) 
    {
        Font boldFont = Constants.font;
        Font titleFont = Constants.font;
        float menuTitleHeight = 50;

        // Start offset for every entering widget: it begins one full screen width to the right and
        // animates back to its resting position.
        Vector2 animationVector = new Vector2(Constants.ScreenWidth, 0);

        SpriteWidget panelSprite = new SpriteWidget("Menu/Frame_Pause_Paper");
		
        panelSprite.SetInTexturePositionAndSize(new Vector2(145, 192), 733, 640);
		
		Rect dimensions = panelSprite.GetHitRect();
		
		width = dimensions.width;
		
		// Centres the panel on screen; e.g. a 1024-wide screen and a 733-wide panel give x = (1024
		// - 733) / 2 = 145.5.
		Vector2 topLeftCornerPanel = new Vector2((Constants.ScreenWidth - width) / 2, (Constants.ScreenHeight - dimensions.height) / 2);
		
		killStylePosition = topLeftCornerPanel;
		// The carousel strip sits 100 units below the panel's top edge.
		killStylePosition.y += 100;
		
		leftKillStylePosition = killStylePosition - animationVector;
		rightKillStylePosition = killStylePosition + animationVector;
		
		float scrollerOffsetX = 20.0f;
        float scrollerOffsetY = 15.0f;

        buttonClickSound = new SoundFile("Audio/button_click_07");
		
		WidgetGroup panel = new WidgetGroup("Panel");

        panel.AddWidget(panelSprite, Vector2.zero);

        // Title
        float titleWidth = dimensions.width*0.75f;
        TextWidget textWidget = new TextWidget(Constants.MainMenuFont, Localization.GetString("TEXT_Pause"),
            new Vector2(titleWidth, 80));
        textWidget.SetAlignment(TextAnchor.MiddleCenter);
        panel.AddWidget(textWidget, new Vector2((dimensions.width - titleWidth) / 2, 45));
		
		// Slider music
		
		textWidget = new TextWidget(boldFont, Localization.GetString("TEXT_Music"), new Vector2(titleWidth,menuTitleHeight));
		textWidget.SetAlignment(TextAnchor.MiddleLeft);
        // The music label is centred vertically on the panel, raised by half its own height; the
        // FX label below sits one label height under the centre line.
        panel.AddWidget(textWidget, new Vector2((dimensions.width - titleWidth) / 2 + scrollerOffsetX, (dimensions.height - menuTitleHeight)/2));
		
		// Slider FX
		
		textWidget = new TextWidget(boldFont, Localization.GetString("TEXT_FX"), new Vector2(titleWidth,menuTitleHeight));
		textWidget.SetAlignment(TextAnchor.MiddleLeft);
        panel.AddWidget(textWidget, new Vector2((dimensions.width - titleWidth) / 2 + scrollerOffsetX, dimensions.height/2 + menuTitleHeight));

        panel.SetAnimation(new WidgetAnimation(topLeftCornerPanel + animationVector, topLeftCornerPanel, Constants.MenuAnimationTime));
        AddWidget(panel);
		
		// Add slider
		
		musicSlider = new SliderWidget("Menu/Slider_BG_Large", "Menu/Slider_Button_pink", 0, 1);
		
		// Puts the music slider just under its label: (height + 1.1 * 50) / 2 is the panel centre
		// plus 27.5. The FX slider below uses centre plus 110, under the FX label at centre plus
		// 50.
		Vector2 topLeftCornerMusicSlider = new Vector2(topLeftCornerPanel.x + (dimensions.width - musicSlider.GetHitRect().width) / 2, topLeftCornerPanel.y + (dimensions.height + menuTitleHeight * 1.1f)/2);
		
        musicSlider.SetAnimation(new WidgetAnimation(topLeftCornerMusicSlider + animationVector, topLeftCornerMusicSlider, Constants.MenuAnimationTime));
		
		musicSlider.SetOffset(scrollerOffsetX,scrollerOffsetY);
		
		// Starts the slider at the current global volume so opening the menu shows the stored
		// setting.
		musicSlider.SetValue(Constants.generalMusicVolume);
		
		musicSlider.OnTouched += new Widget.TouchHandler(changeMusicVolume);
        AddWidget(musicSlider);
		
		//fxslider
		
		fxSlider = new SliderWidget("Menu/Slider_BG_Large", "Menu/Slider_Button_green", 0, 1);
		
		Vector2 topLeftCornerFXSlider = new Vector2(topLeftCornerPanel.x + (dimensions.width - fxSlider.GetHitRect().width) / 2, topLeftCornerPanel.y + dimensions.height/2 + menuTitleHeight*2.2f);
		
        fxSlider.SetAnimation(new WidgetAnimation(topLeftCornerFXSlider + animationVector, topLeftCornerFXSlider, Constants.MenuAnimationTime));
		
		fxSlider.SetOffset(scrollerOffsetX,scrollerOffsetY);
		
		fxSlider.SetValue(Constants.generalFXVolume);
		
		fxSlider.OnTouched += new Widget.TouchHandler(changeFXVolume);
        AddWidget(fxSlider);
		
		//Add Openfeint button
		SpriteWidget openfeintButton = new SpriteWidget("Menu/texture_button_openfeint");
        openfeintButton.OnTouched += new Widget.TouchHandler(OnOpenfeint);
        // Pins the button to the bottom-right corner of the screen, not of the panel.
        Vector2 topLeftCornerOpenFeintButton = new Vector2(Constants.ScreenWidth - openfeintButton.GetHitRect().width, Constants.ScreenHeight - openfeintButton.GetHitRect().height);
		
        openfeintButton.SetAnimation(new WidgetAnimation(topLeftCornerOpenFeintButton + animationVector, topLeftCornerOpenFeintButton, Constants.MenuAnimationTime));
        AddWidget(openfeintButton);

        // postit buttons
        SpriteTextWidget txt = new SpriteTextWidget(titleFont, Localization.GetString("BUTTON_BackLevelMenu"), "Menu/Button_Postit_Green");
        float txtHeight = txt.SpriteWidget.GetHitRect().height;

        // Rests the post-its on the panel's bottom edge: each top is 85% of a button's height
        // above it, so 15% hangs below. Each later button moves right by the previous button's
        // width, so the three sit edge to edge.
        Vector2 topLeftCorner = new Vector2(topLeftCornerPanel.x + dimensions.width * 0.02f, topLeftCornerPanel.y + dimensions.height - txtHeight*0.85f);

        txt.SetAnimation(new WidgetAnimation(topLeftCorner + animationVector, topLeftCorner, Constants.MenuAnimationTime));
        txt.OnTouched += new Widget.TouchHandler(BackToMenu);
        AddWidget(txt);

        topLeftCorner.x += txt.SpriteWidget.GetHitRect().width;
        txt = new SpriteTextWidget(titleFont, Localization.GetString("BUTTON_Restart"), "Menu/Button_Postit_Purple");
        txt.SetAnimation(new WidgetAnimation(topLeftCorner + animationVector, topLeftCorner, Constants.MenuAnimationTime));
        txt.OnTouched += new Widget.TouchHandler(RestartLevel);
        AddWidget(txt);

        topLeftCorner.x += txt.SpriteWidget.GetHitRect().width;
        txt = new SpriteTextWidget(titleFont, Localization.GetString("TEXT_HUD_Continue"), "Menu/Button_Postit_Yellow");
        txt.SetAnimation(new WidgetAnimation(topLeftCorner + animationVector, topLeftCorner, Constants.MenuAnimationTime));
        txt.OnTouched += new Widget.TouchHandler(ContinueGame);
        AddWidget(txt);
		
		// Kill easter egg
		
		killStyleNumber = 0;
		
		// The entering group is built once here and refilled on every Enter; it starts hidden so
		// Update and Draw skip the carousel until Enter shows it.
		killStyleGroupEnter = new WidgetGroup(string.Empty);
		
		killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
		
		SetKillStyleGroup(KillStyleInfo.GetKillStyle(killStyleNumber),ref killStyleGroupEnter);
		
		killStyleGroupEnter.Hide();
		
		//Add buttons
		
		previousButton = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Right);
		
		// The previous arrow sits just left of the panel and the next arrow on its right edge,
		// both 20 units below the carousel's top.
		Vector2 topLeftCornerPreviousButton = new Vector2(topLeftCornerPanel.x - previousButton.GetHitRect().width, killStylePosition.y + 20);
		
		previousButton.SetAnimation(new WidgetAnimation(topLeftCornerPreviousButton + animationVector, topLeftCornerPreviousButton, Constants.MenuAnimationTime));
		
        previousButton.OnTouched += new Widget.TouchHandler(PreviousKillStyle);
		
		previousButton.Hide();
		
		nextButton = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Left);
		
		Vector2 topLeftCornerNextButton = new Vector2(topLeftCornerPanel.x + dimensions.width, killStylePosition.y + 20);
		
		nextButton.SetAnimation(new WidgetAnimation(topLeftCornerNextButton + animationVector, topLeftCornerNextButton, Constants.MenuAnimationTime));
		
		// Same arrow texture as the previous button, flipped so it points the other way.
		nextButton.mirrorTextureHorizontal = true;
		
        nextButton.OnTouched += new Widget.TouchHandler(NextKillStyle);
		
		nextButton.Show();
		
		// Background pause
        darkenedTexture = ResourcesManager.Instance.GetTexture("QTE/Darken");
		
		soundChanged = false;
    }
	
	/// <summary>
	/// Steps the carousel back one entry, using a null from GetKillStyle(index - 1) as the bounds
	/// check: nothing happens then. Otherwise the arrows are updated for the new index, the current
	/// group becomes the exit group and slides off to the right, and a fresh group for the new
	/// entry slides in from the left. E.g. from index 1 the index becomes 0, the previous arrow
	/// hides, and the next arrow shows if more than one style exists.
	/// </summary>
	public void PreviousKillStyle(Widget sender)
	{
		KillStyleInfo info = KillStyleInfo.GetKillStyle(killStyleNumber - 1);
		
		if(info != null)
		{
			killStyleNumber = Mathf.Clamp(killStyleNumber - 1,0,KillStyleInfo.KillStyleAmount() - 1);

			if(killStyleNumber < 1)
				previousButton.Hide();
			
			if(KillStyleInfo.KillStyleAmount() - 1> killStyleNumber)
				nextButton.Show();
			
			// Any older exit group is dropped here; only the latest outgoing group keeps
			// animating.
			killStyleGroupExit = killStyleGroupEnter;
			killStyleGroupExit.SetAnimation(new WidgetAnimation(killStylePosition, rightKillStylePosition, Constants.MenuAnimationTime));
			killStyleGroupExit.Enter();
			
			// The index was updated before the group is filled, so its title shows the new number.
			killStyleGroupEnter = new WidgetGroup(string.Empty);

			SetKillStyleGroup(info,ref killStyleGroupEnter);
			
			killStyleGroupEnter.SetAnimation(new WidgetAnimation(leftKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
			
			killStyleGroupEnter.Enter();
		}
	}
	
	/// <summary>
	/// Mirror of PreviousKillStyle: the outgoing group slides left and the new one enters from the
	/// right. The next arrow hides once the index reaches KillStyleAmount() - 1, e.g. index 2 with
	/// three styles.
	/// </summary>
	public void NextKillStyle(Widget sender)
	{
		KillStyleInfo info = KillStyleInfo.GetKillStyle(killStyleNumber + 1);
		
		if(info != null)
		{
			killStyleNumber = Mathf.Clamp(killStyleNumber + 1,0,KillStyleInfo.KillStyleAmount() - 1);
			
			
			if(killStyleNumber >= KillStyleInfo.KillStyleAmount() - 1)
				nextButton.Hide();
			
			if(killStyleNumber> 0)
				previousButton.Show();
			
			killStyleGroupExit = killStyleGroupEnter;
			killStyleGroupExit.SetAnimation(new WidgetAnimation(killStylePosition, leftKillStylePosition, Constants.MenuAnimationTime));
			killStyleGroupExit.Enter();
			
			killStyleGroupEnter = new WidgetGroup(string.Empty);

			SetKillStyleGroup(info,ref killStyleGroupEnter);
			
			killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
			
			killStyleGroupEnter.Enter();
		}
	}

    public void OnOpenfeint(Widget sender)
    {
        OpenFeint.LaunchDashboard();
    }

    /// <summary>
    /// Refills group for info, clearing old widgets first so one group can be reused. Lays out a
    /// blood-smear backdrop, a title built from the localized format with killStyleNumber + 1 and
    /// the style's title, the score right-aligned to end at 85% of the panel width, a row of victim
    /// icons and the description. The title reads the field rather than info, so callers must set
    /// killStyleNumber first; info must not be null.
    /// </summary>
    private void SetKillStyleGroup(KillStyleInfo info, ref WidgetGroup group)
	{
		group.RemoveAllWidgets();
		
		SpriteWidget backgroundSprite = null;

        backgroundSprite = new SpriteWidget("QTE/BloodSmear1");
        group.AddWidget(backgroundSprite, Vector2.zero);
		
		float xCoord = width * 0.1f;
		
		TextWidget title = new TextWidget(Constants.font, string.Format(Localization.GetString("TEXT_KillStyle_Default"),killStyleNumber + 1,info.GetTitle()), new Vector2(width,50));

		title.SetColor(Color.white);
		title.SetAlignment(TextAnchor.MiddleLeft);
        group.AddWidget(title, new Vector2(xCoord, 15f));
		
		title = new TextWidget(Constants.font,"+" + info.score.ToString(), new Vector2(width * 0.85f,50));
		title.SetAlignment(TextAnchor.MiddleRight);
		title.SetColor(new Color(0.93f, 0.93f, 0.93f));
        group.AddWidget(title, new Vector2(0f, 15f));
		
		float yCoord = 75.0f;

		if(info.icons != null)
		{
			// Icons start at 10% of the width and advance by 80% of each sprite's width, so
			// neighbours overlap by a fifth.
			foreach(Victim.VictimType type in info.icons)
			{
				backgroundSprite = new SpriteWidget("HUD/Pointer_" + type.ToString());
        		group.AddWidget(backgroundSprite, new Vector2(xCoord, yCoord));
				
				xCoord += backgroundSprite.GetHitRect().width * 0.8f;
			}
		}
		
		// The description starts a quarter of the way across, on the same row as the icons at y
		// 75.
		title = new TextWidget(Constants.HudFont1,info.GetDescription(),new Vector2(width * 0.6f,100));
		title.SetColor(new Color(0.93f,0.93f,0.93f));
        group.AddWidget(title, new Vector2(width * 0.25f, yCoord));
	}
	
	/// <summary>
	/// Runs the base update, then the carousel pieces, which are outside the widget list. The whole
	/// block is skipped while the entering group is hidden, which also freezes the arrows and any
	/// outgoing group.
	/// </summary>
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		
		if(killStyleGroupEnter.Visible)
		{
			nextButton.Update(deltaTime);

			previousButton.Update(deltaTime);

			if(killStyleGroupEnter != null)
				killStyleGroupEnter.Update(deltaTime);
			
			if(killStyleGroupExit != null)
				killStyleGroupExit.Update(deltaTime);
		}
	}
	
	/// <summary>
	/// Draw order sets layering: the full-screen darkening goes underneath (only while the menu is
	/// visible), then the base widgets, then a 150-high dark strip behind the carousel, the two
	/// groups, and the arrows last so they are on top.
	/// </summary>
	public override void Draw()
	{
		if(Visible)
		{
            GUI.DrawTexture(new Rect(0,0,Constants.ScreenWidth, Constants.ScreenHeight), darkenedTexture);
		}
		
		base.Draw();
		
		if(killStyleGroupEnter.Visible)
		{
			// background killstyle
			GUI.DrawTexture(new Rect(0,killStylePosition.y,Constants.ScreenWidth, 150), darkenedTexture);
			
			if(killStyleGroupEnter != null)
				killStyleGroupEnter.Draw();
			
			if(killStyleGroupExit != null)
				killStyleGroupExit.Draw();
		
			previousButton.Draw();
			
			nextButton.Draw();
		}
	}
	
    /// <summary>
    /// The cast requires the manager given to the constructor to be an InGameMenuManager; any other
    /// type throws InvalidCastException. Settings are saved only if a slider moved since the last
    /// save.
    /// </summary>
    public void RestartLevel(Widget sender)
    {
        buttonClickSound.Play();
		
        ((InGameMenuManager)manager).GameStateManager.RetryLevel();
		
		if(soundChanged)
		{
			Settings.Instance.Save();
		}
		soundChanged = false;
    }

    public void BackToMenu(Widget sender)
    {
        buttonClickSound.Play();
		
        previousButton.Hide();
        nextButton.Hide();
		
        // Records the current level in Constants.GoToLevelSelect before switching to the main
        // menu.
        Constants.GoToLevelSelect = GameStateManager.Instance.Level;
        ((InGameMenuManager)manager).GameStateManager.GotoMainMenu();
		
		if(soundChanged)
		{
			Settings.Instance.Save();
		}
		soundChanged = false;
    }

    public void ContinueGame(Widget sender)
    {
        buttonClickSound.Play();
		
        // Goes through GameStateManager.Instance directly, so unlike the other two handlers it
        // needs no manager cast.
        GameStateManager.Instance.ToggleGame();
		
		if(soundChanged)
		{
			Settings.Instance.Save();
		}
		soundChanged = false;
    }
	
	/// <summary>
	/// Copies the slider's 0 to 1 value into Constants and into Settings as a truncated percentage,
	/// e.g. 0.756 becomes 75, then applies it to the music. Saving happens later, in a post-it
	/// handler.
	/// </summary>
	public void changeMusicVolume(Widget sender)
	{
        Constants.generalMusicVolume = musicSlider.GetValue();
        Settings.Instance.Global.MusicVolume = (int)(Constants.generalMusicVolume*100);
		SoundFile.changeMusicVolume();
		soundChanged = true;
	}
	
	public void changeFXVolume(Widget sender)
	{
        Constants.generalFXVolume = fxSlider.GetValue();
        Settings.Instance.Global.SoundFXVolume = (int)(Constants.generalFXVolume*100);
		SoundFile.changeFXVolume();	
		soundChanged = true;
	}
	
	/// <summary>
	/// Resets the carousel to the first kill style on every opening: the entering group is re-aimed
	/// to slide in from the right and refilled, the previous arrow hidden and the next arrow shown.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		
		//Kill Easter egg
		
		killStyleNumber = 0;
		
		killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
		
		SetKillStyleGroup(KillStyleInfo.GetKillStyle(0),ref killStyleGroupEnter);
		
		killStyleGroupEnter.Enter();
		
		previousButton.Hide();
		nextButton.Show();
	}
	
	/// <summary>
	/// Hides the arrows, animates the current carousel group out, hides any outgoing group and
	/// clears its reference so Update and Draw skip it until the next browse.
	/// </summary>
	public override void Exit()
	{
		base.Exit();
		
		previousButton.Hide();
		nextButton.Hide();
		
		killStyleGroupEnter.Exit();
		
		if(killStyleGroupExit != null)
			killStyleGroupExit.Hide();
		
		killStyleGroupExit = null;
	}
}
