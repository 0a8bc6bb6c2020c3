/*
 * Shows a loading screen with background, logo, a status line and a gameplay tip, in a mode chosen
 * by the owning manager's type. Outside a game it cycles a five-frame animation and starts loading
 * the scene named by LevelName on the first Update while visible. Under InGameMenuManager it shows
 * tap-to-start text instead and waits for a touch, which first turns tip 1 into tip 2 and
 * otherwise starts the game. The static lastTip carries the chosen tip between instances, so the
 * in-game copy repeats the tip already shown. After Exit removes the widgets, Update and Draw do
 * nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LoadingMenu : Menu
{
	/// <summary>
	/// Must be set before the menu becomes visible, because the scene load starts on the first
	/// visible Update.
	/// </summary>
	public string LevelName;
	
	private AsyncOperation loadProgress;
	private TextWidget    tipText;
	
    private float animationTimer;
    private List<Texture2D> animationFrame;
    private int animationFrameIdx;
    private float frameCycleTime;
    private float animationPosY;
    
	/// <summary>
	/// Static, so it is shared by every LoadingMenu and lets a later in-game instance show the same
	/// tip.
	/// </summary>
	private static int lastTip = 1;
	/// <summary>
	/// Tips run from 1 to 14; tip 1 is the introductory one and random picks come from 2 to 14.
	/// </summary>
	private int tipCount = 14;
	private bool exited = false;
	
	private bool inGame = false;
	
	public LoadingMenu(MenuManager manager):base(manager)
	{
		inGame = (manager.GetType() == typeof(InGameMenuManager));
		
		SpriteWidget widget;

		widget = new SpriteWidget("Menu/texture_background_mainmenu-landscape");
		// Scales the background to the screen width, e.g. a 2048-wide screen doubles it.
		float scale = Constants.ScreenWidth / 1024.0f;
		widget.SetScale(new Vector2(scale, scale));
		widget.SetPosition(new Vector2(0, 0));
		widget.Enter();
		AddWidget(widget);
		
		widget = new SpriteWidget("Menu/texture_logo_scream");
		widget.SetPosition(new Vector2( (Constants.ScreenWidth - widget.GetHitRect().width) / 2.0f, 15.0f));
		widget.Enter();
		AddWidget(widget);

		Font font = Constants.font;
		int baseTextMargin     = 5;
		float baseFontHeight    = TextWidget.MeasureString("W", font).y;
		float textY, animationMaxHeight;

        float minTextHeight = 150;
		float logoBottomY   = widget.GetHitRect().height;
        // Centres a block of minTextHeight plus seven font lines (baseTextMargin + 2) in the space
        // below the logo; the tip then sits 150 units further down, under the animation.
        textY               = logoBottomY + (Constants.ScreenHeight - logoBottomY - (minTextHeight + (baseTextMargin + 2) * baseFontHeight)) / 2.0f;
        animationMaxHeight  = textY + minTextHeight;

		if (!inGame)
		{
		    frameCycleTime = 0.2f;
            animationTimer = 0.0f;
            animationFrameIdx = 0;
            animationFrame = new List<Texture2D>();
            animationFrame.Add(ResourcesManager.Instance.GetTexture("Menu/Loading/frame00"));
            animationFrame.Add(ResourcesManager.Instance.GetTexture("Menu/Loading/frame01"));
            animationFrame.Add(ResourcesManager.Instance.GetTexture("Menu/Loading/frame02"));
            animationFrame.Add(ResourcesManager.Instance.GetTexture("Menu/Loading/frame03"));
            animationFrame.Add(ResourcesManager.Instance.GetTexture("Menu/Loading/frame04"));
            animationPosY = textY;
		}

		Font loadingNameFont = inGame ? Constants.MainMenuFont : font;
		string loadingText   = inGame ? Localization.GetString("MENU_TapToStart") : Localization.GetString("MENU_Loading");
		
		Vector2 size = TextWidget.MeasureString(loadingText, loadingNameFont);
		
		TextWidget text = new TextWidget(loadingNameFont, loadingText, size + new Vector2(20.0f, 0.0f));
		text.SetColor(Color.white);
		text.SetPosition(new Vector2( (Constants.ScreenWidth - size.x) / 2.0f, Constants.ScreenHeight - size.y * 1.2f));
		text.Enter();
		AddWidget(text);

		// tip selection: on a first time, it will play an introductory tip about normal gameplay.
	    int tipIndex = inGame ? lastTip : Settings.Instance.Global.FirstTipShown? UnityEngine.Random.Range(2, tipCount + 1) : 1;
		lastTip = tipIndex;
		
		string   tipMessage = Localization.GetString("MENU_LoadingTip" + lastTip);
		Vector2 textSize    = new Vector2(Constants.ScreenWidth * 0.75f, baseTextMargin * baseFontHeight);

		tipText = new TextWidget(font, tipMessage, textSize);
		tipText.SetColor(Color.white);
		tipText.SetPosition(new Vector2((Constants.ScreenWidth - textSize.x) / 2.0f, animationMaxHeight));
		tipText.SetAlignment(TextAnchor.MiddleCenter);
		tipText.Enter();
		AddWidget(tipText);

	    // The flag is set and saved as soon as any LoadingMenu is constructed, so later ones
	    // choose random tips.
	    Settings.Instance.Global.FirstTipShown = true;
	    Settings.Instance.Save();
        loadProgress = null;
	}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		
		if (exited)
		    return;
		
        if(!inGame)
        {
            // Moves to the next frame once more than frameCycleTime has built up and wraps after
            // the fifth, so the loop takes about one second.
            if(animationTimer > frameCycleTime)
		    {
		        animationFrameIdx++;
		        animationTimer = 0.0f;
		        if(animationFrameIdx >= animationFrame.Count)
		            animationFrameIdx = 0;
		    }
		    animationTimer += deltaTime;
        }

		// The null check ensures LoadScene is called only once, and only for the loading screen
		// outside a game.
		if (Visible && loadProgress == null && !inGame)
		    loadProgress = GameStateManager.LoadScene(LevelName);
	
		if(inGame && InputManager.isFirstTouch())
		{
			// On tip 1 the first tap only swaps in tip 2, so a first-time player needs two taps to
			// start.
			if(lastTip == 1)
			{
				lastTip = 2;
				tipText.SetText( Localization.GetString("MENU_LoadingTip" + lastTip) );
			}
			else
			{
				//To prevent from going to the first levelmenu straight away
				InputManager.ResetAfterReleased();
				GameStateManager.Instance.StartGame();
			}
		}
	}

	public override void Exit()
	{
		base.Exit();
		
		// Removes from the end so that indices not yet visited stay valid while the list shrinks.
		for (int i = widgets.Count - 1; i >= 0; --i)
			RemoveWidget(widgets[i]);

		exited = true;
	}
	
	public override void Draw()
	{
		if (exited)
		    return;

		base.Draw();
		
        if(!inGame)
        {
            // GUI.DrawTexture is Unity's immediate-mode call; the current frame is centred
            // horizontally at animationPosY.
            Vector2 pos = new Vector2((Constants.ScreenWidth - animationFrame[animationFrameIdx].width) / 2.0f, animationPosY);
            GUI.DrawTexture(new Rect(pos.x, pos.y, animationFrame[ animationFrameIdx ].width, animationFrame[ animationFrameIdx ].height),
                animationFrame[ animationFrameIdx ]);
        }
	}
}
