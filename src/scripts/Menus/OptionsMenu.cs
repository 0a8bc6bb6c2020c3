/*
 * Builds the options screen: a paper panel with music and sound-effect sliders, back and reset
 * buttons, and a carousel that pages through kill styles. Slider changes write the volume into
 * Constants and, as a whole percent, into the global settings. They also mark the sound as
 * changed, so settings are saved when leaving through the back button. The carousel keeps two
 * groups, one sliding into the centre and the previous one sliding out. Both update and draw only
 * while the entering group is visible, and the previous and next buttons are hidden or shown at
 * the ends of the list.
 */
using UnityEngine;

public class OptionsMenu : Menu
{
    private SoundFile buttonClickSound;

	private SliderWidget musicSlider;
	private SliderWidget fxSlider;

	private Texture2D background;

	private float width;
	bool soundChanged;
	int killStyleNumber;
	BouncingWidget previousButton, nextButton;
	WidgetGroup killStyleGroupEnter;
	WidgetGroup killStyleGroupExit;
	Vector2 rightKillStylePosition;
	Vector2 leftKillStylePosition;
	Vector2 killStylePosition;

    public OptionsMenu(MenuManager manager) : base(manager)
	{

        Font victimListFont = Constants.font;
        Font instructionFont = Constants.font;
		
		float fontHeight = 80f;
		
		// Widgets slide in from one screen width to the right, and the kill-style positions use
		// the same offset on either side of the centre.
		Vector2 offScreen = new Vector2(Constants.ScreenWidth, 0);
		
		background = ResourcesManager.Instance.GetTexture("QTE/Darken");
		
		SpriteWidget paper = new SpriteWidget("Menu/Frame_Options_Paper");
		// The paper's hit rectangle, read after this call, sizes and centres the whole panel.
		paper.SetInTexturePositionAndSize (new Vector2(166, 190), 691, 643);
		Rect hitRect = paper.GetHitRect();

		width = hitRect.width;
		// Centres the panel on screen: for example, a 1024 wide screen and a 700 wide panel give x
		// = 162.
		Vector2 basePosition = new Vector2((Constants.ScreenWidth - hitRect.width) / 2, (Constants.ScreenHeight - hitRect.height) / 2);
		

        float lineWidth = hitRect.width * 0.75f;

		killStylePosition = basePosition;
		// The kill-style strip sits a fifth of the panel height below the panel's top edge.
		killStylePosition.y += 0.2f * hitRect.height;
		leftKillStylePosition = killStylePosition - offScreen;
		rightKillStylePosition = killStylePosition + offScreen;

		float knobOffsetX = 20f;
		float knobOffsetY = 15f;
		
		buttonClickSound = new SoundFile("Audio/button_click_07", null, false);

        SpriteWidget backgroundWidget = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
		backgroundWidget.SetPosition(Vector2.zero);
		backgroundWidget.Enter();
		AddWidget(backgroundWidget);

		SpriteTextWidget stw = null;
		
		WidgetGroup panel = new WidgetGroup("Panel");
		panel.AddWidget(paper, Vector2.zero);

		// currentHeight is a running vertical offset inside the panel. It is reset to a fixed
		// fraction of the paper height for each slider block.
		float currentHeight = Constants.ScreenHeight * 0.08f;

		TextWidget titleText = new TextWidget(Constants.MainMenuFont, Localization.GetString("MENU_TitleOptions"), new Vector2(lineWidth, fontHeight));
		titleText.SetAlignment(TextAnchor.UpperCenter);
		panel.AddWidget(titleText, new Vector2((hitRect.width - lineWidth) / 2 + 10f, currentHeight));
		
		currentHeight = paper.GetHitRect().height / 2;

		TextWidget musicText = new TextWidget(victimListFont, Localization.GetString("TEXT_Music"), new Vector2(lineWidth, 32f));
		musicText.SetAlignment(TextAnchor.UpperLeft);
		panel.AddWidget(musicText, new Vector2((hitRect.width - lineWidth) / 2 + 10f, currentHeight));

		// Steps down one and a half line heights of the font, measured on a capital W, so the
		// slider sits below its label.
		currentHeight += TextWidget.MeasureString("W", victimListFont).y * 1.5f;

		musicSlider = new SliderWidget("Menu/Slider_BG_Large", "Menu/Slider_Button_pink", 0.0f, 1.0f);
		Vector2 musicSliderPosition = new Vector2((hitRect.width - musicSlider.GetHitRect().width) / 2 + 10f, currentHeight);
		musicSlider.SetAnimation(new WidgetAnimation(musicSliderPosition + offScreen, musicSliderPosition, Constants.MenuAnimationTime));
		musicSlider.SetOffset(knobOffsetX, knobOffsetY);
		// The slider starts at the current volume, a value from 0 to 1 that matches its range.
		musicSlider.SetValue(Constants.generalMusicVolume);
		musicSlider.OnTouched += changeMusicVolume;
		panel.AddWidget(musicSlider, musicSliderPosition);
		
		currentHeight = paper.GetHitRect().height / 1.5f;

		TextWidget fxText = new TextWidget(victimListFont, Localization.GetString("TEXT_FX"), new Vector2(lineWidth, 32f));
		fxText.SetAlignment(TextAnchor.UpperLeft);
		panel.AddWidget(fxText, new Vector2((hitRect.width - lineWidth) / 2 + 10f, currentHeight));
		
		currentHeight += TextWidget.MeasureString("W", victimListFont).y * 1.5f;

		fxSlider = new SliderWidget("Menu/Slider_BG_Large", "Menu/Slider_Button_green", 0.0f, 1.0f);
		Vector2 fxSliderPosition = new Vector2((hitRect.width - fxSlider.GetHitRect().width) / 2 + 10f, currentHeight);
		fxSlider.SetAnimation(new WidgetAnimation(fxSliderPosition + offScreen, fxSliderPosition, Constants.MenuAnimationTime));
		fxSlider.SetOffset(knobOffsetX, knobOffsetY);
		fxSlider.SetValue(Constants.generalFXVolume);
		fxSlider.OnTouched += changeFXVolume;
		panel.AddWidget(fxSlider, fxSliderPosition);

		// The panel and the back and reset buttons each slide in from offScreen to their resting
		// place over MenuAnimationTime.
		panel.SetAnimation(new WidgetAnimation(basePosition + offScreen, basePosition, Constants.MenuAnimationTime));
		AddWidget(panel);

		stw = new SpriteTextWidget(instructionFont, Localization.GetString("BUTTON_BackMainMenu"), "Menu/Button_Postit_Green");
		Rect buttonSize = stw.SpriteWidget.GetHitRect();
		// The back button sits at the panel's bottom left, raised by two thirds of its height. A
		// 90 high button is raised 60, so its lower 30 hang below the paper.
		Vector2 backPosition = new Vector2(basePosition.x + 20f, basePosition.y + hitRect.height - (buttonSize.height / 3) * 2);
		stw.SetAnimation(new WidgetAnimation(backPosition + offScreen, backPosition, Constants.MenuAnimationTime));
		stw.OnTouched += BackToMainMenu;
		AddWidget(stw);
		
		stw = new SpriteTextWidget(victimListFont, Localization.GetString("BUTTON_Reset"), "Menu/Button_Postit_Purple");
		Rect resetSize = stw.SpriteWidget.GetHitRect();
		// The reset button mirrors this at the right edge, its own width plus 40 units in from the
		// panel's width.
		Vector2 resetPosition = new Vector2(basePosition.x + paper.GetHitRect().width - (stw.GetHitRect().width + 40f), basePosition.y + hitRect.height - (resetSize.height / 3) * 2);
		stw.SetAnimation(new WidgetAnimation(resetPosition + offScreen, resetPosition, Constants.MenuAnimationTime));
		stw.OnTouched += ResetAllOptions;
		AddWidget(stw);

		killStyleNumber = 0;
		killStyleGroupEnter = new WidgetGroup(string.Empty);
		killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
		// The first kill style is built now but hidden. Enter rebuilds it and starts its
		// animation.
		SetKillStyleGroup(KillStyleInfo.GetKillStyle(killStyleNumber), ref killStyleGroupEnter);
		killStyleGroupEnter.Hide();
		
		// The previous button bounces to the right, and the next button, mirrored, bounces to the
		// left.
		previousButton = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Right);
		Vector2 previousPosition = new Vector2(basePosition.x - previousButton.GetHitRect().width, killStylePosition.y + 20f);
		previousButton.SetAnimation(new WidgetAnimation(previousPosition + offScreen, previousPosition, Constants.MenuAnimationTime));
		previousButton.OnTouched += PreviousKillStyle;
		// At index 0 there is nothing before, so only the next button starts shown.
		previousButton.Hide();
		
		nextButton = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Left);
		Vector2 nextPosition = new Vector2(basePosition.x + hitRect.width, killStylePosition.y + 20f);
		nextButton.SetAnimation(new WidgetAnimation(nextPosition + offScreen, nextPosition, Constants.MenuAnimationTime));
		nextButton.mirrorTextureHorizontal = true;
		nextButton.OnTouched += NextKillStyle;
		nextButton.Show();
		
		soundChanged = false;
	}
	
	public void BackToMainMenu(Widget sender)
	{
		// Settings are saved only if a slider or reset changed the sound since the last save, and
		// the flag is cleared either way.
		buttonClickSound.Play();
		
		((MainMenuManager)manager).MenuStateManager.MainMenu();

        if (soundChanged)
        {
            Settings.Instance.Save();
        }

        soundChanged = false;
	}
	
	public void changeMusicVolume(Widget sender)
	{
		Constants.generalMusicVolume = musicSlider.GetValue();
        // Settings store the volume as a truncated whole percent, so a slider value of 0.756
        // becomes 75.
        Settings.Instance.Global.MusicVolume = (int)(Constants.generalMusicVolume * 100);
        SoundFile.changeMusicVolume();
        soundChanged = true;
	}
	
	public void changeFXVolume(Widget sender)
	{
        Constants.generalFXVolume = fxSlider.GetValue();
        Settings.Instance.Global.SoundFXVolume = (int)(Constants.generalFXVolume * 100);
        SoundFile.changeFXVolume();
        soundChanged = true;
	}

	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		// The carousel and its arrows are not in the base widget list. They are updated here, and
		// only while the entering group is visible.
		if(killStyleGroupEnter.Visible)
		{
			nextButton.Update(deltaTime);
			previousButton.Update(deltaTime);

			if(killStyleGroupEnter != null)
			{
				killStyleGroupEnter.Update(deltaTime);
			}

			if(killStyleGroupExit != null)
			{
				killStyleGroupExit.Update(deltaTime);
			}
		}
	}
	
	public override void Draw()
	{
		if(Visible)
		{
			// A full-screen darkening texture is drawn behind the widgets whenever any widget is
			// visible.
			GUI.DrawTexture(new Rect(0f, 0f, Constants.ScreenWidth, Constants.ScreenHeight), background);
		}
		
		base.Draw();

		if(killStyleGroupEnter.Visible)
		{
			// A 150 unit high band of the same texture spans the screen behind the carousel.
			GUI.DrawTexture(new Rect(0, killStylePosition.y, Constants.ScreenWidth, 150), background);

			if(killStyleGroupEnter != null)
			{
				killStyleGroupEnter.Draw();
			}
			
			if(killStyleGroupExit != null)
			{
				killStyleGroupExit.Draw();
			}

			previousButton.Draw();
			nextButton.Draw();
		}
	}

	public override void Enter ()
	{
		base.Enter ();

		// Every visit restarts the carousel at the first kill style, entering from the right.
		killStyleNumber = 0;
		killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
		SetKillStyleGroup(KillStyleInfo.GetKillStyle(0), ref killStyleGroupEnter);
		killStyleGroupEnter.Enter();

		previousButton.Hide();
		nextButton.Show();
	}

	public override void Exit ()
	{
		base.Exit ();

		previousButton.Hide();
		nextButton.Hide();
		// The entering group plays its exit, while any group still leaving is hidden at once and
		// dropped.
		killStyleGroupEnter.Exit();

		if(killStyleGroupExit != null)
		{
			killStyleGroupExit.Hide();
		}

		killStyleGroupExit = null;
	}
	
	public void ResetAllOptions(Widget sender)
	{
		// After the reset, Constants are reloaded from the stored percentages (80 becomes 0.8),
		// and the sliders and sounds follow. The reset counts as a change, so leaving through the
		// back button saves it.
		Settings.Instance.Reset();
        Constants.generalMusicVolume = (float)Settings.Instance.Global.MusicVolume / 100;
        Constants.generalFXVolume = (float)Settings.Instance.Global.SoundFXVolume / 100;

        musicSlider.SetValue(Constants.generalMusicVolume);
        fxSlider.SetValue(Constants.generalFXVolume);

        SoundFile.changeMusicVolume();
        SoundFile.changeFXVolume();
        soundChanged = true;
	}

	public void PreviousKillStyle(Widget sender)
	{
		// The neighbour is looked up before the index changes. A null result leaves the index,
		// buttons and groups untouched.
		KillStyleInfo nextInfo = KillStyleInfo.GetKillStyle(killStyleNumber - 1);

		if(nextInfo != null)
		{
			// Clamping keeps the index within 0 to KillStyleAmount minus one.
			killStyleNumber = Mathf.Clamp(killStyleNumber - 1, 0, KillStyleInfo.KillStyleAmount() - 1);

			if(killStyleNumber < 1)
			{
				previousButton.Hide();
			}

			if(KillStyleInfo.KillStyleAmount() - 1 > killStyleNumber)
			{
				nextButton.Show();
			}

			// The current group is reused as the leaving group and slides right, while a new group
			// for the previous style slides in from the left. NextKillStyle does the mirror image.
			killStyleGroupExit = killStyleGroupEnter;
			killStyleGroupExit.SetAnimation(new WidgetAnimation(killStylePosition, rightKillStylePosition, Constants.MenuAnimationTime));
			killStyleGroupExit.Enter();

			killStyleGroupEnter = new WidgetGroup(string.Empty);
			SetKillStyleGroup(nextInfo, ref killStyleGroupEnter);
			killStyleGroupEnter.SetAnimation(new WidgetAnimation(leftKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
			killStyleGroupEnter.Enter();
		}
	}

	public void NextKillStyle(Widget sender)
	{
		KillStyleInfo nextInfo = KillStyleInfo.GetKillStyle(killStyleNumber + 1);

		if(nextInfo != null)
		{
			killStyleNumber = Mathf.Clamp(killStyleNumber + 1, 0, KillStyleInfo.KillStyleAmount() - 1);

			if(killStyleNumber >= KillStyleInfo.KillStyleAmount() - 1)
			{
				nextButton.Hide();
			}

			if(killStyleNumber > 0)
			{
				previousButton.Show();
			}

			killStyleGroupExit = killStyleGroupEnter;
			killStyleGroupExit.SetAnimation(new WidgetAnimation(killStylePosition, leftKillStylePosition, Constants.MenuAnimationTime));
			killStyleGroupExit.Enter();

			killStyleGroupEnter = new WidgetGroup(string.Empty);
			SetKillStyleGroup(nextInfo, ref killStyleGroupEnter);
			killStyleGroupEnter.SetAnimation(new WidgetAnimation(rightKillStylePosition, killStylePosition, Constants.MenuAnimationTime));
			killStyleGroupEnter.Enter();
		}
	}
	
	private void SetKillStyleGroup(KillStyleInfo info, ref WidgetGroup group)
	{
		// Clears the group and fills it with a blood smear backdrop, a numbered title, the score
		// on the right, a row of victim icons and the description.
		group.RemoveAllWidgets();

		SpriteWidget sw = null;
		
		sw = new SpriteWidget("QTE/BloodSmear1");
		group.AddWidget(sw, Vector2.zero);
		
		float posX = width * 0.1f;

		// Titles are numbered from one and read killStyleNumber, so every caller updates the index
		// before building the group.
		TextWidget killTitle = new TextWidget(Constants.font, string.Format(Localization.GetString("TEXT_KillStyle_Default"), killStyleNumber + 1, info.GetTitle()), new Vector2(width, 50f));
		killTitle.SetColor(Color.white);
		killTitle.SetAlignment(TextAnchor.MiddleLeft);
		group.AddWidget(killTitle, new Vector2(posX, 15f));

		killTitle = new TextWidget(Constants.font, "+" + info.score, new Vector2(width * 0.85f, 50f));
		killTitle.SetAlignment(TextAnchor.MiddleRight);
		killTitle.SetColor(new Color(0.93f, 0.93f, 0.93f));
		group.AddWidget(killTitle, new Vector2(0, 15f));

		float positionY = 75f;

		if(info.icons != null)
		{
			foreach(Victim.VictimType vType in info.icons)
			{
				sw = new SpriteWidget("HUD/Pointer_" + vType.ToString());
				group.AddWidget(sw, new Vector2(posX, positionY));

				// Icons overlap: each one advances posX by 80 percent of its width, for example 40
				// for a 50 wide icon.
				posX += sw.GetHitRect().width * 0.8f;
			}
		}

		killTitle = new TextWidget(Constants.HudFont1, info.GetDescription(), new Vector2(width * 0.6f, 100f));
		killTitle.SetColor(new Color(0.93f, 0.93f, 0.93f));
		// The description starts at a quarter of the width, on the same row height as the icons.
		group.AddWidget(killTitle, new Vector2(width * 0.25f, positionY));
	}
}
