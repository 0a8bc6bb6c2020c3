/*
 * Builds and drives the title screen. One group holds the background, the logo, a blood splash
 * behind a larger Play entry, four more text entries and a corner button, and a knife sprite is
 * drawn on top of it. Tapping most entries greys it, plays a click, restarts the knife's fall and
 * records the choice in clicked. Update waits until the knife has stopped animating before
 * carrying out that choice, and buttonClicked blocks further such taps until then. Options and
 * Credits navigate at once, and Back while visible quits the application.
 */
using UnityEngine;

public class MainMenu : Menu
{
	/// <summary>
	/// Pairs a label with its touch handler so that one array drives both the text and the wiring
	/// of each row.
	/// </summary>
	private struct MenuItem
	{
		public string text;
		public Widget.TouchHandler handler;
		
        public MenuItem(string text, Widget.TouchHandler handler) 
        {
		    this.text = text;
            this.handler = handler;
        }
	}

	/// <summary>
	/// The action waiting to run once the knife animation finishes.
	/// </summary>
	private enum SlashClick {None, Play, Openfeint, GameCenter, OpenfeintHighscores, Trailer};
	
	private SoundFile   menuTrackSound;
	private SoundFile	buttonClickSound;
	
	private SpriteWidget knifeWidget;
	/// <summary>
	/// Set by the deferred handlers and cleared when the knife stops, so a second tap during the
	/// slash is ignored.
	/// </summary>
	private bool buttonClicked = false;

	//To know which button the player has slashed
	private SlashClick clicked;
	
	private static bool firstTime = false;

    public MainMenu(MenuManager manager) : base(manager)
    {
		// Settings store volumes as percentages, e.g. 80 becomes 0.8.
		Constants.generalMusicVolume = Settings.Instance.Global.MusicVolume / 100.0f;
		Constants.generalFXVolume = Settings.Instance.Global.SoundFXVolume / 100.0f;

		WidgetGroup group = new WidgetGroup(string.Empty);
		
		menuTrackSound = new SoundFile("Audio/MenuMusic", null, true);
		menuTrackSound.SetName("Music");
		menuTrackSound.Play();
		
		buttonClickSound = new SoundFile("Audio/button_click_07");
		
		SpriteWidget widget;

		//Background image
		widget = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
		group.AddWidget(widget, new Vector2(0, 0));


		widget = new SpriteWidget("Menu/texture_logo_scream");
		group.AddWidget(widget, new Vector2((Constants.ScreenWidth - widget.GetHitRect().width) / 2.0f, Constants.ScreenHeight * 0.02f));
		
		MenuItem[] menuItems = 
		{
				new MenuItem( Localization.GetString("MENU_Play"), OnPlay),
				new MenuItem( Localization.GetString("MENU_Options"), OnOptions),
				new MenuItem( Localization.GetString("MENU_Highscores"), OnHighscores),
				new MenuItem( Localization.GetString("MENU_Trailer"), OnTrailer),
				new MenuItem( Localization.GetString("MENU_Credits"), OnCredits)				
		};
		Font defaultFont = Constants.MainMenuFont;
		float menuItemHeight    = TextWidget.MeasureString("W", defaultFont).y;
		float textMarginBottom  = menuItemHeight * 0.1f;
		float textBoxHeight     = menuItemHeight + textMarginBottom;

		// With widget still the logo, this shares the height left after the logo, a 10% top band
		// and the rows themselves equally among the five rows.
		float yMargin = (Constants.ScreenHeight - widget.GetHitRect().height - Constants.ScreenHeight * 0.1f - textBoxHeight * menuItems.Length) / menuItems.Length;
		// The first row starts below the top band and the logo, plus half a gap.
		float startY  = Constants.ScreenHeight * 0.1f + widget.GetHitRect().height + yMargin * 0.5f;
		
		
		
		float textMargin = 14.399994f;
		
		SpriteWidget blood = new SpriteWidget("Menu/texture_blood_mainmenu");//it has to be over the playbutton but since we can only calculate the whole row, we then reposition it.

		// This is the left edge of the centred Play text; the blood is moved 40% of its own width
		// left of it (width / 2.5).
		float playCenterPosX = Constants.ScreenWidth / 2.0f - TextWidget.MeasureString(Localization.GetString("MENU_Play"), defaultFont).x /2.0f;
		float bloodPosX = playCenterPosX - blood.GetHitRect().width/2.5f;

		group.AddWidget(blood, new Vector2(bloodPosX, startY-blood.GetHitRect().height/3.0f-textMargin*1.5f));
		
        TextWidget text = new TextWidget(defaultFont, menuItems[0].text, 
                      new Vector2(Constants.ScreenWidth, menuItemHeight + textMargin));
        text.SetColor(Color.white);
        text.SetAlignment(TextAnchor.MiddleCenter);
        text.OnTouched += menuItems[0].handler;
        // Play gets a larger font size and a full-width box, unlike the other rows.
        text.FontSizeChange = 76;
        // Play is drawn 1.5 textMargin higher and half a gap lower than startY; the next two lines
        // undo that and add one full gap, so the second row lands at the original startY plus 2 *
        // yMargin + textBoxHeight.
        startY -= textMargin*1.5f-yMargin*0.5f;
        group.AddWidget(text, new Vector2(0, startY));
        startY += textMargin*1.5f+yMargin*0.5f;
        startY += yMargin + textBoxHeight;
        int i = 0;
        // The other rows are 75% of the screen wide, start at 12.5% from the left so they are
        // centred, and are spaced yMargin + textBoxHeight apart.
        foreach (MenuItem item in menuItems)
        {
			//Dont add the firt row since its already added as bloodwidget
			if(i==0)
			{
				i++;
				continue;
			}
                
            text = new TextWidget(defaultFont, item.text, 
                      new Vector2(Constants.ScreenWidth * 0.75f, menuItemHeight));
            text.SetColor(Color.white);
            text.SetAlignment(TextAnchor.MiddleCenter);
            text.OnTouched += item.handler;
        
	        group.AddWidget(text, new Vector2(Constants.ScreenWidth * 0.125f, startY));

	        startY += yMargin + textBoxHeight;
        }
		
		
		
		
		widget = new SpriteWidget("Menu/texture_button_openfeint");
		widget.OnTouched += new Widget.TouchHandler(OnOpenfeint);
		// Pinned to the bottom-right corner.
		group.AddWidget(widget, new Vector2(Constants.ScreenWidth - widget.GetHitRect().width, Constants.ScreenHeight - widget.GetHitRect().height));
		
		// Start and end are both zero, so the group does not move; the animation only runs for 1.3
		// times the menu animation time.
		WidgetAnimation animation = new WidgetAnimation(new Vector2(0, 0), 
													new Vector2(0, 0), 
													Constants.MenuAnimationTime * 1.3f);
		group.SetAnimation(animation);
		
		AddWidget(group);
		
		
		// the knife
		knifeWidget = new SpriteWidget("Menu/texture_detail_knife");
		// The knife falls from just above the top of the screen to below its bottom, and stays
		// hidden until a slash.
		WidgetAnimation knifeAnim = new WidgetAnimation(new Vector2(0, -knifeWidget.GetHitRect().height), 
														new Vector2(0, Constants.ScreenHeight), 
														Constants.MenuAnimationTime * 1.3f);
		
		knifeWidget.SetAnimation(knifeAnim);
		knifeWidget.Hide();
		
		OpenFeint.Initialize(DeviceOrientation.LandscapeLeft);
		
		if (!firstTime)
		{
		    firstTime = true;
		}
		buttonClicked = false;
    }

	public override void Update(float deltaTime)
	{
        // Back on a visible main menu quits the application before anything else is updated.
        if (Visible && InputManager.isBackPressed())
        {
            Application.Quit();
            return;
        }

        base.Update(deltaTime);
		
		// The knife is not in the widget list, so it is updated and drawn here separately.
		knifeWidget.Update(deltaTime);
		// When the knife is idle, the pending choice runs once and is then cleared; with None
		// nothing happens.
		if (!knifeWidget.Animating)
		{
			buttonClicked = false;
			switch(clicked)
			{
				case SlashClick.None: break;
				
				case SlashClick.Play:
				
					//We check which arrayvalue == the previous level (highest levelnumber) that is unlocked, if there is any, the player HAS to replay the levels to find the victims
					((MainMenuManager)manager).MenuStateManager.arrayLocation = 0;//we set the array back to level 0 since the levelselect needs a new array (should be set to a blank array, can be truncated if indexOutOfRange)
					int nextAvailableLevel = 0;//Default value
					LevelScore ls;
					// Finds the first locked level and selects the level before it, e.g. levels 1
					// to 3 unlocked and 4 locked give level 3 with arrayLocation 2; if every level
					// up to Constants.MaxLevels is unlocked, it selects MaxLevels at arrayLocation
					// MaxLevels - 1.
					for(int i = 1; i < 7; i++)
					{
						ls = Statistics.Instance.GetLevelScore(i);
						if(!ls.unlocked)
						{
							nextAvailableLevel = i-1;
							((MainMenuManager)manager).MenuStateManager.arrayLocation = i-2;
							break;
						}
						else if(i == Constants.MaxLevels && nextAvailableLevel == 0)
						{
							nextAvailableLevel = i;
							((MainMenuManager)manager).MenuStateManager.arrayLocation = i-1;
							break;
						}
					}
					
					//nextAvailableLevel should always be something after this has been run
					((MainMenuManager)manager).MenuStateManager.LevelSelect(nextAvailableLevel, true);
				break;
				
				case SlashClick.Openfeint: 
					OpenFeint.LaunchDashboard(); 
					// These choices stay on the main menu, so the greyed entry is turned back to
					// white.
					ResetColor();
				break;
				
				case SlashClick.GameCenter: { ResetColor(); } break;
				case SlashClick.OpenfeintHighscores: {
					OpenFeint.ShowLeaderboards(); 
					ResetColor(); 
				} break;
				case SlashClick.Trailer: {
					// Opens an external trailer page in the system browser.
					Application.OpenURL("http://www.youtube.com/watch?v=D5TsZ6iyaH4");
					ResetColor(); 
				} break;
			}
			
			clicked = SlashClick.None;
		}
	}

    public override void Draw()
    {
        base.Draw();
		
		knifeWidget.Draw();
    }
	
	private void ResetColor()
	{
		// Sets every top-level widget back to white, undoing the grey from KnifeSlash.
		foreach(Widget w in widgets)
			w.SetColor(Color.white);
	}

    public override void Enter()
    {
		base.Enter();
		
		// On returning to this menu, the greyed entry is reset and taps are accepted again.
		ResetColor();
		buttonClicked = false;
    }
	
	private void KnifeSlash(Widget sender)
	{
	buttonClickSound.Play();
		// Hiding and then entering restarts the knife's fall from the top even if it is still
		// falling.
		knifeWidget.Hide();
		knifeWidget.Enter();
		sender.SetColor(new Color(0.7f, 0.7f, 0.7f, 1.0f));
	}

	private void OnPlay(Widget sender)
    {
        // The guard stops a second tap from restarting the slash and replacing the pending choice.
        if (buttonClicked)
			return;
		
		KnifeSlash(sender);
		clicked = SlashClick.Play;
		buttonClicked = true;
    }

    public void OnOptions(Widget sender)
    {
        // No buttonClicked guard and no deferral: the options menu opens immediately, while the
        // knife slash has only just started.
        KnifeSlash(sender);
		
        ((MainMenuManager)manager).MenuStateManager.OptionsMenu();
    }

    public void OnOpenfeint(Widget sender)
    {
		if (buttonClicked)
			return;
		
		KnifeSlash(sender);
		clicked = SlashClick.Openfeint;
		buttonClicked = true;
    }
	
	public void OnGameCenter(Widget sender)
	{
		if (buttonClicked)
			return;
		
		KnifeSlash(sender);
		clicked = SlashClick.GameCenter;
		buttonClicked = true;
	}
	
	public void OnHighscores(Widget sender)
	{
		if (buttonClicked)
			return;
		
		KnifeSlash(sender);
		clicked = SlashClick.OpenfeintHighscores;
		buttonClicked = true;
	}

	public void OnTrailer(Widget sender)
	{
		if (buttonClicked)
			return;
		
		KnifeSlash(sender);
		clicked = SlashClick.Trailer;
		buttonClicked = true;
	}
	
	public void OnCredits(Widget sender)
	{
		// Like OnOptions, this navigates immediately, opening the credits with 0 and false.
		KnifeSlash(sender);
		
        ((MainMenuManager)manager).MenuStateManager.CreditsMenu(0, false);
	}
}
