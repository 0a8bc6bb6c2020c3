/*
 * Builds and runs the level-select screen for one level. The screen has a centred paper sheet with
 * the level's description, score and star knives, a tilted photo of the level, a row of note
 * buttons and arrows to neighbouring levels. All of it is laid out once in the constructor from
 * the level's LevelScore and the constant victim tables. Sliding widgets sit in one group and the
 * arrows in another, and Update turns the base class's mustEnter and mustExit flags into showing,
 * hiding and starting those slides. Button handlers play a click and pass navigation to the
 * MenuStateManager of the owning LevelSelectMenuManager, and the arrow handlers move its
 * arrayLocation one step at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelSelectMenu : Menu
{
	/// <summary>
	/// 1-based level shown here; the victim tables are indexed with levelNumber - 1, so level 1
	/// reads entry 0.
	/// </summary>
	int levelNumber;
	SoundFile buttonClickSound;
	/// <summary>
	/// Holds everything that slides in and out: the whole level info sheet and the button row.
	/// </summary>
	WidgetGroup generalGroupWidgetAnimation;
	/// <summary>
	/// Holds only the previous and next arrows, which Update does not slide with Enter or Exit.
	/// </summary>
	WidgetGroup generalGroupWidgetStatic;
	WidgetAnimation enterAnimation;
	WidgetAnimation exitAnimation;
	
	/// <summary>
	/// Index into this level's victim list, kept between 0 and count - 1 by the Move methods and
	/// reset to 0 when the victim screen opens.
	/// </summary>
	public int victimArrayPointerPosition { get; set; }
	
	public LevelSelectMenu(MenuManager manager, int levelNumber):base(manager)
	{
		victimArrayPointerPosition = 0;
		this.levelNumber = levelNumber;
		
		Font defaultFont = Constants.font;
		Font boldFont = Constants.LvlVicMenuFontBold;
		
		float fontHeight = TextWidget.MeasureString("W", defaultFont).y;
		//To calculate margin left of description
	
		float textPositionMarginLeft = 100.0f;
		string messageDescription = Localization.GetString("TEXT_LevelDescription"+levelNumber);
		string messageTitle = Localization.GetString("TEXT_LevelTitle"+levelNumber);
		
		SpriteWidget LevelImageWidget = new SpriteWidget("Menu/Level/Level_Select_LVL"+levelNumber);
		SpriteWidget Paper = new SpriteWidget("Menu/Frame_Polaroid");
		
		float textPositionMarginTop = Paper.GetHitRect().width / 3.0f;
		float textContentMarginLeft = 25.0f;

		//To make it the crooked boy it has to be
		float rotation = 2;
		
		//So it first enters from the right and when it leaves it always exists to the left
		enterAnimation = new WidgetAnimation(new Vector2(Constants.ScreenWidth, 0.0f), Vector2.zero, 
        Constants.MenuAnimationTime);
	    exitAnimation = new WidgetAnimation(new Vector2(-Constants.ScreenWidth, 0.0f), Vector2.zero, 
        Constants.MenuAnimationTime);
	
		buttonClickSound = new SoundFile("Audio/button_click_07");

		//Start group that always needs animations
		generalGroupWidgetAnimation = new WidgetGroup("generalAnimation");
		// The sliding group starts with the right-hand enter animation; NextAnimation and
		// PrevAnimation later swap it between enterAnimation and exitAnimation.
		generalGroupWidgetAnimation.SetAnimation(enterAnimation);
		
		//Start group that 	never needs animation
		generalGroupWidgetStatic = new WidgetGroup("generalStatic");
		// The arrow group gets its own animation instance with the same right-hand start rather
		// than sharing enterAnimation.
		generalGroupWidgetStatic.SetAnimation(new WidgetAnimation(new Vector2(Constants.ScreenWidth, 0.0f), Vector2.zero, 
        Constants.MenuAnimationTime));
		
		//Texture Background
		SpriteWidget widget = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
		widget.SetPosition(Vector2.zero);
		// The background is entered at once and added straight to the menu rather than to a group,
		// so the group animations leave it in place.
		widget.Enter();
		AddWidget(widget);
		
		SpriteTextWidget spriteTextWidget = null;
		TextWidget textWidget = null;
		WidgetGroup levelInfoGroup = null;
		
		// Score, stars and the unlocked flag are read once here, so the widgets built below show
		// the statistics as they stood when this menu was created.
		LevelScore ls = Statistics.Instance.GetLevelScore(levelNumber);
		//level info group, so we can animate them bugger!
		levelInfoGroup = new WidgetGroup("LevelInfo");
		
		//Texture text
		widget = new SpriteWidget("Menu/Frame_SelectLevel_Paper");
		// Crops a region of the texture; the hit rect read next gives the paper's size, which
		// every later position is scaled from.
		widget.SetInTexturePositionAndSize(new Vector2(50.0f, 171.0f), 924.0f, 681.0f);
		Vector2 paperDimensions = new Vector2(widget.GetHitRect().width, widget.GetHitRect().height);
		// Half the free space on each axis centres the paper, e.g. a 1024-wide screen and a
		// 924-wide paper give a left margin of 50.
		Vector2 paperMargins = (new Vector2(Constants.ScreenWidth, Constants.ScreenHeight) - paperDimensions) / 2.0f;
		
		levelInfoGroup.AddWidget(widget, Vector2.zero);
		
		//Text title for category
		textWidget = new TextWidget(Constants.MainMenuFont, Localization.GetString("MENU_TitleLevel"),
			new Vector2(Paper.GetHitRect().width - textContentMarginLeft * 2.0f, 90.0f));
		textWidget.SetAlignment(TextAnchor.MiddleCenter);
		// Positions in levelInfoGroup are relative to the paper's top-left corner, here at 5% of
		// its height.
		levelInfoGroup.AddWidget(textWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.05f));
		
		//Description of the level
		textWidget = new TextWidget(Constants.HudFont1, messageDescription, 
		        new Vector2(Paper.GetHitRect().width - textContentMarginLeft, Paper.GetHitRect().height));
		levelInfoGroup.AddWidget(textWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.2f));

		//Polariod group, we need it here to get rotated x 'angle' degrees.
		WidgetGroup polariodGroup = new WidgetGroup("Polariod");
		polariodGroup.AddWidget(Paper, Vector2.zero);
		polariodGroup.AddWidget(LevelImageWidget, new Vector2(textContentMarginLeft, textContentMarginLeft));
		
		if(!ls.unlocked)
		{
			widget = new SpriteWidget("Menu/Lock");
			// Centres the lock horizontally over the level picture: the picture's left offset plus
			// half the difference between the picture and lock widths, flush with the frame top.
			polariodGroup.AddWidget(widget, new Vector2((textContentMarginLeft + ((LevelImageWidget.GetHitRect().width - 
			widget.GetHitRect().width) / 2.0f)), 0.0f));
		}
		
		//Title of level
		textWidget = new TextWidget(defaultFont, messageTitle, 
				new Vector2(Paper.GetHitRect().width - textContentMarginLeft, 60.0f));
		
		// Puts the title near the bottom of the photo frame, at 5% of its width and 73% of its
		// height; the victim count goes 45 units below it.
		Vector2 textWidgetPosition = new Vector2(Paper.GetHitRect().width * 0.05f, 
		Paper.GetHitRect().height * 0.73f);
		
		polariodGroup.AddWidget(textWidget, textWidgetPosition);
		
		//Level victims text
		textWidget = new TextWidget(Constants.HudFont1, string.Format(Localization.GetString("TEXT_Victims"), 
		Constants.LevelVictims[levelNumber - 1].victimAmount), new Vector2(Paper.GetHitRect().width, 60.0f));
		textWidget.SetColor(new Color(0.5f, 0.5f, 0.5f));
		
		polariodGroup.AddWidget(textWidget, new Vector2(textWidgetPosition.x, textWidgetPosition.y + 45.0f));
		// The rotation is applied after every child has been added, so the whole photo tilts as
		// one.
		polariodGroup.SetRotation(rotation);
		
		int stars = ls.stars;

		if(ls.unlocked)
		{
			//Score Label
			textWidget = new TextWidget(Constants.MainMenuFont, Localization.GetString("TEXT_Score"), 
						new Vector2(Paper.GetHitRect().width, 90.0f));
			textWidget.SetAlignment(TextAnchor.MiddleLeft);
			// The label and the value share one position but are left- and right-aligned, so they
			// end up at the two ends of the same row.
			levelInfoGroup.AddWidget(textWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.6f));
			
			//Score Highscore
			textWidget = new TextWidget(Constants.MainMenuFont, ls.score.ToString(), 
						new Vector2(Paper.GetHitRect().width, 90.0f));
			textWidget.SetAlignment(TextAnchor.MiddleRight);
			levelInfoGroup.AddWidget(textWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.6f));

			//next level score and text
			if(stars < 3)
			{
				// With fewer than three stars, a grey row shows the score the next star needs,
				// taken from NeededUnlockScore(stars); at three stars this row is left out.
				TextWidget pointsNeededTextWidget = new TextWidget(Constants.HudFont1, Localization.GetString("TEXT_NextLevel"), 
						new Vector2(Paper.GetHitRect().width, 50.0f));
				pointsNeededTextWidget.SetColor(new Color(0.5f, 0.5f, 0.5f));
				pointsNeededTextWidget.SetAlignment(TextAnchor.MiddleLeft);
				levelInfoGroup.AddWidget(pointsNeededTextWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.7f));
			
			
				TextWidget scoreNeededTextWidget = new TextWidget(Constants.HudFont1, ls.NeededUnlockScore(stars).ToString(), 
						new Vector2(Paper.GetHitRect().width, 50.0f));
				scoreNeededTextWidget.SetAlignment(TextAnchor.MiddleRight);
				scoreNeededTextWidget.SetColor(new Color(0.5f, 0.5f, 0.5f));
				levelInfoGroup.AddWidget(scoreNeededTextWidget, new Vector2(textPositionMarginLeft, paperDimensions.y * 0.7f));
				
				if(stars < 1)
				{
					// With no stars only the label changes, to the unlock-next-level text;
					// NeededUnlockScore(0) gives the same number as above because stars is 0 here.
					pointsNeededTextWidget.SetText(Localization.GetString("TEXT_UnlockNextLevel"));
					scoreNeededTextWidget.SetText(ls.NeededUnlockScore(0).ToString());
				}
			}
		}
		
		// Relative to the level info group, the knives start at half the screen width and at the
		// photo frame's height.
		Vector2 starWidgetStartPos = new Vector2(Constants.ScreenWidth * 0.5f, Paper.GetHitRect().height );
		
		//How many stars the player has Max 3
		int starsLeftToShow = stars;
		// Always draws three knives, lit while starsLeftToShow is positive, e.g. 2 stars gives
		// lit, lit, unlit.
		for(int i = 0; i < 3;i++)
		{
			if(starsLeftToShow > 0)
				widget = new SpriteWidget("Menu/Knife_Active");
			else
				widget = new SpriteWidget("Menu/Knife_NotActive");
			
			levelInfoGroup.AddWidget(widget, starWidgetStartPos);
			// Each knife moves by only 70% of its width, so neighbours overlap.
			starWidgetStartPos.x += widget.GetHitRect().width * 0.7f;
			starsLeftToShow--;
		}
		
		// The photo sits at 55% of the paper's width; the whole sheet is then offset by
		// paperMargins so that it is centred on screen.
		levelInfoGroup.AddWidget(polariodGroup, new Vector2(paperDimensions.x * 0.55f, paperDimensions.y * 0.06f));
		generalGroupWidgetAnimation.AddWidget(levelInfoGroup, paperMargins);

		//Back button
		spriteTextWidget = new SpriteTextWidget(defaultFont, Localization.GetString("BUTTON_BackMainMenu"), "Menu/Button_Postit_Green");
		// x starts 15 left of the paper's left edge; y works out to the paper's bottom edge minus
		// the button height plus 15, so the notes overlap the bottom of the sheet.
		Vector2 vMargins = new Vector2(((Constants.ScreenWidth - paperDimensions.x) / 2.0f)-15.0f, 
								Constants.ScreenHeight - 
								(((Constants.ScreenHeight - paperDimensions.y) / 2.0f) + 
									spriteTextWidget.SpriteWidget.GetHitRect().height) + 15.0f);
		spriteTextWidget.OnTouched += Back;
		generalGroupWidgetAnimation.AddWidget(spriteTextWidget, vMargins);
		// Each later button starts at the right edge of the one before, giving one row from left
		// to right.
		vMargins.x += spriteTextWidget.SpriteWidget.GetHitRect().width;
		
		//Only show this buttons if the level is unlocked
		if(ls.unlocked)
		{
			//Victims
			spriteTextWidget = new SpriteTextWidget(defaultFont, Localization.GetString("BUTTON_MeetVictims"), "Menu/Button_Postit_Purple");
			// Victims, Highscore and Play exist only for unlocked levels, so a locked level shows
			// Back alone.
			spriteTextWidget.OnTouched += GoToVictimScreen;
			generalGroupWidgetAnimation.AddWidget(spriteTextWidget, vMargins);
			vMargins.x += spriteTextWidget.SpriteWidget.GetHitRect().width;
			
			//Highscore
			spriteTextWidget = new SpriteTextWidget(defaultFont, Localization.GetString("BUTTON_Highscore"), "Menu/Button_Postit_Blue");
			spriteTextWidget.OnTouched += Highscore;
			generalGroupWidgetAnimation.AddWidget(spriteTextWidget, vMargins);
			vMargins.x += spriteTextWidget.SpriteWidget.GetHitRect().width;
			
			//Play
			spriteTextWidget = new SpriteTextWidget(defaultFont, Localization.GetString("BUTTON_Start"), "Menu/Button_Postit_Yellow");
			spriteTextWidget.OnTouched += Start;
			generalGroupWidgetAnimation.AddWidget(spriteTextWidget, vMargins);
		}
		
		//Next & prev level
		BouncingWidget levelArrow;
		
		// The previous arrow appears only from level 2 onwards, 5 units from the left edge at 37%
		// of the screen height.
		if(levelNumber > 1)
		{
			levelArrow = new BouncingWidget("Menu/Button_Next-Back",BouncingWidget.Direction.Right);
			Vector2 prevButtonHMargin = new Vector2(5.0f, Constants.ScreenHeight * 0.37f);
			levelArrow.OnTouched += PrevLevel;
			generalGroupWidgetStatic.AddWidget(levelArrow, prevButtonHMargin);
		}
		
		// The next arrow appears only below Constants.MaxLevels; it reuses the same texture
		// mirrored and is placed 5 units from the right edge.
		if(levelNumber < Constants.MaxLevels)
		{
			levelArrow = new BouncingWidget("Menu/Button_Next-Back", BouncingWidget.Direction.Left);
			Vector2 nextButtonVMargin = new Vector2(Constants.ScreenWidth - levelArrow.GetHitRect().width -5.0f, 
			Constants.ScreenHeight * 0.37f);
			levelArrow.OnTouched += NextLevel;
			levelArrow.mirrorTextureHorizontal = true;
			generalGroupWidgetStatic.AddWidget(levelArrow, nextButtonVMargin);
		}
		
		AddWidget(generalGroupWidgetAnimation);
		AddWidget(generalGroupWidgetStatic);
	}

	public override void Update(float deltaTime)
	{
		List<Widget> widgetList = GetWidgetList();
		
		// mustEnter shows every top-level widget and starts the sliding group's enter animation;
		// the flag is cleared so this runs only once per request.
		if(mustEnter)
		{
			foreach(Widget w in widgetList)
			{
				w.Show();
			}
			generalGroupWidgetAnimation.Enter();
			mustEnter = false;
		}
		
		// mustExit hides all widgets and starts the sliding group's exit; the arrow group is
		// hidden but not slid.
		if(mustExit)
		{
			foreach(Widget w in widgetList)
			{
				w.Hide();
			}
			generalGroupWidgetAnimation.Exit();
			mustExit = false;
		}

		// Updates widgets from last to first.
		for(int i = widgetList.Count - 1; i >= 0; --i)
		{
			widgetList[i].Update(deltaTime);	
		}
	}
	
	public void Start(Widget sender)
	{
		// Asks the MenuStateManager to load the menu for this level number.
		buttonClickSound.Play();
		((LevelSelectMenuManager)manager).MenuStateManager.LoadMenu(levelNumber);
	}
	
	public void GoToVictimScreen(Widget sender)
	{
		//Only show this if the level has victims
		if(Constants.LevelVictims[levelNumber - 1].victimList.Count > 0)
		{
			buttonClickSound.Play();
			//default option is getting the first amount in the list
			victimArrayPointerPosition = 0;
			((LevelSelectMenuManager)manager).MenuStateManager.LoadVictimInfoMenu(levelNumber, 0);
		}
	}
	
	public void Highscore(Widget sender)
	{
		// Opens the leaderboard for this level without a click sound; Constants.LevelScores is
		// indexed by levelNumber itself, while the victim tables use levelNumber - 1.
		OpenFeint.ShowLeaderboard(Constants.LevelScores[levelNumber].LeaderBoardId);
	}
	
	public void Back(Widget sender)
	{
		buttonClickSound.Play();
		((LevelSelectMenuManager)manager).MenuStateManager.MainMenu();
	}
	
	public void NextLevel(Widget sender)
	{
		buttonClickSound.Play();
		// Example: with arrayLocation 2, this sets it to 3 and opens the level stored at
		// GetArrayValue(3), sliding forward; it moves only while arrayLoc + 1 does not exceed
		// GetArraySize().
		int size = ((LevelSelectMenuManager)manager).MenuStateManager.GetArraySize();
		int arrayLoc = ((LevelSelectMenuManager)manager).MenuStateManager.arrayLocation;
		
		if((arrayLoc+1) <= size)
		{
			((LevelSelectMenuManager)manager).MenuStateManager.arrayLocation = arrayLoc + 1;
			int nextLevel = ((LevelSelectMenuManager)manager).MenuStateManager.GetArrayValue(arrayLoc+1);
		
			((LevelSelectMenuManager)manager).MenuStateManager.LevelSelect(nextLevel, true);
		}
	}
	
	public void PrevLevel(Widget sender)
	{
		buttonClickSound.Play();
		int arrayLoc = ((LevelSelectMenuManager)manager).MenuStateManager.arrayLocation;
	
		// Mirror of NextLevel: the step back is taken only when it stays at index 0 or above, and
		// LevelSelect gets false instead of true.
		if((arrayLoc-1) >= 0)
		{
			((LevelSelectMenuManager)manager).MenuStateManager.arrayLocation = arrayLoc - 1;
			int nextLevel = ((LevelSelectMenuManager)manager).MenuStateManager.GetArrayValue(arrayLoc - 1);
		
			((LevelSelectMenuManager)manager).MenuStateManager.LevelSelect(nextLevel, false);
		}
	}

	public void NextAnimation()
	{
		// Sets the sliding group to the right-hand enter animation and hides it, while the arrow
		// group stays shown.
		generalGroupWidgetAnimation.SetAnimation(enterAnimation);
		generalGroupWidgetAnimation.Hide();
		generalGroupWidgetStatic.Show();
	}
	
	public void PrevAnimation()
	{
		// Same as NextAnimation but with the left-hand exitAnimation.
		generalGroupWidgetAnimation.SetAnimation(exitAnimation);
		generalGroupWidgetAnimation.Hide();
		generalGroupWidgetStatic.Show();
	}

	public string GetVictimName()
	{
		// Reads the victim at the current cursor, so this level's victim list must not be empty.
		return Constants.LevelVictims[levelNumber-1].victimList[victimArrayPointerPosition].ToString();
	}
	
	public void MoveVictimArrayPointerToNextVictim()
	{
		// Stops at the last entry, e.g. with 3 victims the cursor goes 0, 1, 2 and then stays at
		// 2.
		if((victimArrayPointerPosition+1) < Constants.LevelVictims[levelNumber-1].victimList.Count)
		{
			victimArrayPointerPosition++;
		}
	}
	
	public void MoveVictimArrayPointerToPrevVictim()
	{
		// Stops at 0 and never goes negative.
		if((victimArrayPointerPosition -1) >= 0)
		{
			victimArrayPointerPosition--;
		}
	}
	
	public int GetVictimListCount()
	{
		return Constants.LevelVictims[levelNumber - 1].victimList.Count;
	}
}
