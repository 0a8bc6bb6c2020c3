/*
 * Builds the screen for one victim type: a rotated polaroid portrait with a name and page label,
 * and a paper sheet with the name and a localised bio. Back and start buttons sit below, and all
 * of these are in one group that slides in from the right. Its Update replaces the base one:
 * entering shows every widget and starts the group's enter animation, and exiting hides every
 * widget and starts the group's exit. levelNr is set from outside and passed on when starting or
 * going back.
 */
using UnityEngine;

public class VictimInfoMenu : Menu
{
	public int levelNr;
    private SoundFile buttonClickSound;
    private WidgetGroup generalGroupWidgetAnimation;
    private WidgetGroup generalGroupWidgetStatic;
    private TextWidget pageIndicator;

    public VictimInfoMenu(MenuManager manager, Victim.VictimType victimType) : base(manager)
    {

        Font victimInfoFont = Constants.font;
		
		Font victimListFont = Constants.LvlVicMenuFontBold;
		
		SpriteWidget victimIcon = new SpriteWidget("Menu/Portrait/ScreamPortrait" + victimType.ToString());
		
		// The portrait is scaled differently on each axis, and its hit height is multiplied by the
		// y scale to centre it vertically.
		Vector2 victimIconScale = new Vector2(1.1523438f, 1.2167969f);
  		victimIcon.SetScale(victimIconScale);      

        string victimInfoText = Localization.GetString("TEXT_CharacterBio" + victimType.ToString());

		float victimIconHeight = victimIcon.GetHitRect().height * victimIconScale.y;
		
		// The portrait and the info sheet share the same top, so both are centred on the scaled
		// portrait height.
		Vector2 victimIconPosition = new Vector2(0,(Constants.ScreenHeight - victimIconHeight) / 2);
		
		float victimRotation = -2;
		
		Vector2 victimInfoPosition = new Vector2(Constants.ScreenWidth * 0.46f, (Constants.ScreenHeight - victimIconHeight) / 2);
		
		buttonClickSound = new SoundFile("Audio/button_click_07", null, false);

		generalGroupWidgetStatic = new WidgetGroup("generalstatic");
		// The static group animates from zero to zero, so it never moves.
		generalGroupWidgetStatic.SetAnimation(new WidgetAnimation(Vector2.zero, Vector2.zero, Constants.MenuAnimationTime));
		generalGroupWidgetAnimation = new WidgetGroup("generalAnimation");
		generalGroupWidgetAnimation.SetAnimation(new WidgetAnimation(new Vector2(Constants.ScreenWidth, 0), Vector2.zero, Constants.MenuAnimationTime));

        SpriteWidget background = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
		background.SetPosition(Vector2.zero);
		background.Enter();
		AddWidget(background);

		SpriteTextWidget stw = null;
		
		victimIcon.SetRotation(victimRotation);

		WidgetGroup polaroidGroup = new WidgetGroup("Polaroid");
		polaroidGroup.AddWidget(victimIcon, Vector2.zero);
		
		TextWidget polaroidText = new TextWidget(victimInfoFont, Localization.GetString("TEXT_" + victimType.ToString()), new Vector2(victimIcon.GetHitRect().width * 0.6f, 50f));
		polaroidText.SetAlignment(TextAnchor.UpperLeft);
		// The name and page label sit near the bottom strip of the polaroid, at 87 and 85 percent
		// of the scaled height.
		polaroidGroup.AddWidget(polaroidText, new Vector2(victimIcon.GetHitRect().width * 0.07f, victimIconHeight * 0.87f));

		pageIndicator = new TextWidget(victimInfoFont, string.Empty, new Vector2(victimIcon.GetHitRect().width * 0.2f, 50f));
		polaroidGroup.AddWidget(pageIndicator, new Vector2(victimIcon.GetHitRect().width * 0.75f, victimIconHeight * 0.85f));

		polaroidGroup.SetRotation(victimRotation);
		
		generalGroupWidgetAnimation.AddWidget(polaroidGroup, victimIconPosition);
		
		WidgetGroup infoSheetGroup = new WidgetGroup("InfoSheet");
		
		SpriteWidget infoSheet = new SpriteWidget("Menu/Frame_Victim_Paper");
		infoSheet.SetInTexturePositionAndSize (new Vector2(32, 0), 446, 512);
		infoSheetGroup.AddWidget(infoSheet, Vector2.zero);

		float titleDistance = infoSheet.GetHitRect().height * 0.05f;

		TextWidget victimInfoTitle = new TextWidget(Constants.MainMenuFont, Localization.GetString("TEXT_" + victimType.ToString()), new Vector2(infoSheet.GetHitRect().width * 0.88f, 80f));
		victimInfoTitle.SetAlignment(TextAnchor.MiddleLeft);
		infoSheetGroup.AddWidget(victimInfoTitle, new Vector2(infoSheet.GetHitRect().width * 0.09f, titleDistance));

		victimInfoTitle = new TextWidget(victimInfoFont, victimInfoText, new Vector2(infoSheet.GetHitRect().width - 60, infoSheet.GetHitRect().height), 0.9f);
		victimInfoTitle.SetAlignment(TextAnchor.UpperLeft);
		
		infoSheetGroup.AddWidget(victimInfoTitle, new Vector2(infoSheet.GetHitRect().width * 0.05f, infoSheet.GetHitRect().height * 0.165f));
		generalGroupWidgetAnimation.AddWidget(infoSheetGroup, victimInfoPosition);
        
		stw = new SpriteTextWidget(victimInfoFont, Localization.GetString("BUTTON_BackLevelMenu"), "Menu/Button_Postit_Green");
		
		Vector2 backPosition = new Vector2(Constants.ScreenWidth * 0.455f, victimInfoPosition.y + infoSheet.GetHitRect().height * 0.8f);
		stw.OnTouched += BackToLevel;
		generalGroupWidgetAnimation.AddWidget(stw, backPosition);

		// The start button is placed directly right of the back button, one button width along.
		backPosition.x += stw.SpriteWidget.GetHitRect().width;
		stw = new SpriteTextWidget(victimInfoFont, Localization.GetString("BUTTON_Start"), "Menu/Button_Postit_Yellow");
		Vector2 nextPosition = backPosition;
        stw.OnTouched += Start;
        generalGroupWidgetAnimation.AddWidget(stw, nextPosition);

		AddWidget(generalGroupWidgetAnimation);
		AddWidget(generalGroupWidgetStatic);
    }

	public void SetPageIndictor(int pageNum, int totalePage)
	{
		// pageNum is zero-based and shown from one, so 0 of 3 reads as page 1 of 3.
		pageIndicator.SetText(string.Format(Localization.GetString("TEXT_PageIndication"), pageNum + 1, totalePage));
	}

	public override void Update(float deltaTime)
	{
		System.Collections.Generic.List<Widget> widgets = GetWidgetList();
		if(mustEnter)
		{
			foreach(Widget w in widgets)
			{
				w.Show();
			}
			
			generalGroupWidgetAnimation.Enter();
			
			mustEnter = false;
		}
		
		if(mustExit)
		{
			foreach(Widget w in widgets)
			{
				w.Hide();
			}
			
			generalGroupWidgetAnimation.Exit();
			
			mustExit = false;
		}
		
		for(int i = widgets.Count - 1; i >= 0; --i)
		{
			widgets[i].Update(deltaTime);
		}
	}

    public void Start(Widget sender)
	{
		// The owning manager must be a VictimInfoMenuManager for the cast below. It loads the
		// level stored in levelNr.
		buttonClickSound.Play();
		
		((VictimInfoMenuManager)manager).MenuStateManager.LoadMenu(levelNr);
	}

	public void BackToLevel(Widget sender)
	{
		// This menu is dismissed first, then level select opens on levelNr.
		buttonClickSound.Play();

		((VictimInfoMenuManager)manager).MenuStateManager.ExitVictimInfoMenu(this);
        ((VictimInfoMenuManager)manager).MenuStateManager.LevelSelect(levelNr, true);
	}

	public void AddExternWidget(Widget w)
	{
		AddWidget(w);
	}

	public void RemoveExternWidget(Widget w)
	{
		RemoveWidget(w);
	}

	public void MenuSwitchAnimation(WidgetAnimation widgetAnimation)
	{
		// The given animation replaces the slide-in set in the constructor, and the group is
		// shown.
		generalGroupWidgetAnimation.SetAnimation(widgetAnimation);
		generalGroupWidgetAnimation.Show();
	}
}
