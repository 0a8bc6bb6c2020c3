/*
 * Defines the in-game menu set and two of its menus. InGameMenuManager registers six menus by name
 * and exposes the GameStateManager that the menus' buttons call. LevelCompleteMenu builds its
 * fixed panel once, then on each Enter builds one page per score entry of the finished run. During
 * the intro it counts each page's total into a running score, slides on to the next page as each
 * finishes, awards up to three knives at the level's star thresholds, then stores the high score
 * and hands over to manual page navigation. MissMenu slides a short message in and takes it out by
 * itself after a set time.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Menus are registered under string keys; each menu receives this manager, and LevelCompleteMenu
/// casts it back to this type to call GameStateManager.
/// </summary>
public class InGameMenuManager : MenuManager {
    private GameStateManager gameManager;

    public GameStateManager GameStateManager {
        get {
            return gameManager;
        }
    }

    /// <summary>
    /// All six menus are constructed here, so their constructors run when this manager is created;
    /// they read localized text then, and LevelCompleteMenu reads the unlock score of the level
    /// current at that moment.
    /// </summary>
    public InGameMenuManager(GameStateManager gameManager) {
        this.gameManager = gameManager;

        AddMenu("loading", new LoadingMenu(this));
        AddMenu("gameover", new PlayerDied(this));
        AddMenu("levelcomplete", new LevelCompleteMenu(this));
        AddMenu("pause", new PauseMenu(this));
        AddMenu("tip", new TipMenu(this));
        AddMenu("QTEMiss", new MissMenu(this));
    }

    public override void Update() {
		
        base.Update();
    }

    public override void Draw() {
        base.Draw();
    }
}

public class LevelCompleteMenu : Menu {
    /// <summary>
    /// Divisor for the count-up: each step adds a fifth of what remains, at least 1, so 1000 counts
    /// up by 200, 160, 128 and so on, ending in steps of 1.
    /// </summary>
    private const float scoreIncreaseSpeed = 5f;

    private SoundFile buttonClickSound;
    private SoundFile levelCompleteSound;
    private TextWidget scoreText;
    private SpriteWidget[] knifes;
    private List<WidgetGroup> styleWidgets;
    private BouncingWidget navLeft, navRight;
    private SpriteTextWidget continueButton;
    private TextWidget targetScoreText;
    private TextWidget targetScoreValue;
    private Texture2D darken;
    private Rect darkenRect;
    private Font styleFont;
    private float styleFontHeight;
    /// <summary>
    /// Index of the page on screen; nextStyle is the page sliding in, or -1 when no slide is
    /// pending, and navigation is refused while it is set.
    /// </summary>
    private int currentStyle;

    private int nextStyle;
    private int score;
    private bool introRunning;
    private int scoreLeft;
    private int stars;
    /// <summary>
    /// Seconds between knife drops: with three stars the knives land 0.5, 1.0 and 1.5 seconds after
    /// the last page finishes counting.
    /// </summary>
    private float knifeDelayStart = 0.5f;
    private float scoreDelay, knifeDelay;
    /// <summary>
    /// Stars earned but not yet shown; currentKnife is the index of the next knife to drop.
    /// </summary>
    private int knivesToShow;
    private int currentKnife;
    private SoundFile slashSound;
    /// <summary>
    /// Set by Exit so Draw stops drawing the band and the pages while the menu leaves.
    /// </summary>
    private bool exiting;

    public LevelCompleteMenu(MenuManager manager) : base(manager) {
        this.darken = ResourcesManager.Instance.GetTexture("QTE/Darken");
        slashSound = new SoundFile("Audio/Knife_slash_ sound_03", null, false);

        styleFont = Constants.HudFont1;
        styleFontHeight = TextWidget.MeasureString("W", styleFont).y;

        float animationTime = 0.25f;
        SpriteWidget sprite;
        SpriteTextWidget spriteText;
        TextWidget text;
        Vector2 position, size;

        // Score panel
        SpriteWidget panelSprite = new SpriteWidget("Menu/ScoreSummary_Paper");
        panelSprite.SetInTexturePositionAndSize(new Vector2(32, 192), 960, 640);
        Vector2 panelSize = new Vector2(panelSprite.GetHitRect().width, panelSprite.GetHitRect().height);

        // Centers the paper on the virtual screen; widgets on the panel are placed relative to it,
        // while widgets added to the menu itself get panelPosition added to their targets.
        Vector2 panelPosition = new Vector2((Constants.ScreenWidth - panelSize.x) / 2, (Constants.ScreenHeight - panelSize.y) / 2);

        buttonClickSound = new SoundFile("Audio/button_click_07", null, false);
        levelCompleteSound = new SoundFile("Audio/LevelCompleteSound", null, false);

        WidgetGroup panel = new WidgetGroup("Panel");
        panel.AddWidget(panelSprite, Vector2.zero);

        // Title
        size = TextWidget.MeasureString(Localization.GetString("TEXT_ScoreSummary"), Constants.MainMenuFont);
        text = new TextWidget(Constants.MainMenuFont, Localization.GetString("TEXT_ScoreSummary"), size);
        text.SetAlignment(TextAnchor.UpperCenter);
        position = new Vector2((panelSize.x - size.x) / 2, 20);
        panel.AddWidget(text, position);

        sprite = new SpriteWidget("QTE/Bloodsmear1");
        position.x = (panelSize.x - sprite.GetHitRect().width) / 2;
        position.y += size.y;
        panel.AddWidget(sprite, position);

        // The dark band starts at the blood smear's top, converted to screen space, and is seven
        // style-font lines tall; Enter centers each page's lines in it and clamps at seven.
        darkenRect = new Rect(0, position.y + panelPosition.y, Constants.ScreenWidth, styleFontHeight * 7);

        // Sized to fit six digits; right alignment keeps the right edge of the count fixed as it
        // grows.
        size = TextWidget.MeasureString("888888", Constants.MainMenuFont);
        scoreText = new TextWidget(Constants.MainMenuFont, string.Empty, size);
        scoreText.SetAlignment(TextAnchor.UpperRight);
        panel.AddWidget(scoreText, new Vector2(225, 400));

        targetScoreText = new TextWidget(Constants.HudFont1, Localization.GetString("TEXT_UnlockNextLevel"), new Vector2(300, 50));
        targetScoreText.SetColor(new Color(0.5f, 0.5f, 0.5f));
        targetScoreText.SetAlignment(TextAnchor.UpperLeft);
        panel.AddWidget(targetScoreText, new Vector2(225, 465));
        // Label and value share one 300-wide box at the same spot, one left-aligned and one
        // right-aligned, so they sit at its two ends. The value starts as the level's unlock
        // score, and Update swaps it for star thresholds.
        targetScoreValue = new TextWidget(Constants.HudFont1, Statistics.Instance.GetLevelScore(GameStateManager.Instance.Level).NeededUnlockScore(0).ToString(), new Vector2(300, 50));
        targetScoreValue.SetAlignment(TextAnchor.UpperRight);
        targetScoreValue.SetColor(new Color(0.5f, 0.5f, 0.5f));
        panel.AddWidget(targetScoreValue, new Vector2(225, 465));

        // knifes
        knifes = new SpriteWidget[3];
        position = new Vector2(520, 350);
        // Each slot gets a grey knife on the panel plus an active knife kept aside, which drops in
        // from half a screen to the right and one screen up; Update adds the active knives one at
        // a time. Slots overlap, each 0.7 knife widths from the last.
        for (int i = 0; i < 3; ++i) {
            sprite = new SpriteWidget("Menu/Knife_NotActive");
            panel.AddWidget(sprite, position);

            knifes[i] = new SpriteWidget("Menu/Knife_Active");
            knifes[i].SetAnimation(new WidgetAnimation(position + panelPosition + new Vector2(Constants.ScreenWidth / 2, -Constants.ScreenHeight), position + panelPosition, animationTime));
            knifes[i].Enter();

            position.x += sprite.GetHitRect().width * 0.7f;
        }


        // buttons
        position = new Vector2(200, panelSize.y * 0.8f);

        spriteText = new SpriteTextWidget(Constants.font, Localization.GetString("BUTTON_BackMainMenu"), "Menu/Button_Postit_Green");
        spriteText.OnTouched += BackToMain;
        panel.AddWidget(spriteText, position);



        position.x += spriteText.SpriteWidget.GetHitRect().width;
        spriteText = new SpriteTextWidget(Constants.font, Localization.GetString("BUTTON_Retry"), "Menu/Button_Postit_Blue");
        spriteText.OnTouched += RetryLevel;
        panel.AddWidget(spriteText, position);

        position.x += spriteText.SpriteWidget.GetHitRect().width;
        spriteText = new SpriteTextWidget(Constants.font, Localization.GetString("BUTTON_Continue"), "Menu/Button_Postit_Purple");
        spriteText.OnTouched += ContinueGame;
        // Continue stays off the panel, rises from below the screen to its slot, and is added only
        // once the next level is unlocked.
        spriteText.SetAnimation(new WidgetAnimation(new Vector2(position.x, Constants.ScreenHeight), position + panelPosition, Constants.MenuAnimationTime / 2));
        spriteText.Enter();
        continueButton = spriteText;

        AddWidget(panel);

        panel.SetAnimation(new WidgetAnimation(new Vector2(Constants.ScreenWidth, panelPosition.y), panelPosition, Constants.MenuAnimationTime));

        // Navigation buttons
        navLeft = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Right);
        navLeft.OnTouched += NavigateLeft;
        // Both arrows sit 15 units in from the screen edges and are centered vertically on the
        // band; the right one uses the same texture mirrored.
        position.x = 15;
        position.y = darkenRect.y + (darkenRect.height - navLeft.GetHitRect().height) / 2;
        navLeft.SetPosition(position);
        navLeft.Enter();

        navRight = new BouncingWidget("Menu/Button_Small_Next-Back", BouncingWidget.Direction.Left);
        navRight.OnTouched += NavigateRight;
        navRight.mirrorTextureHorizontal = true;
        position.x = Constants.ScreenWidth - navRight.GetHitRect().width - 15;
        position.y = darkenRect.y + (darkenRect.height - navRight.GetHitRect().height) / 2;
        navRight.SetPosition(position);
        navRight.Enter();

        // One pair of animations is shared by every page: animLeft starts one screen width to the
        // left, animRight one to the right, and both end at the page's place.
        animLeft = new WidgetAnimation(new Vector2(-Constants.ScreenWidth, 0), new Vector2(0, 0), Constants.MenuAnimationTime);
        animRight = new WidgetAnimation(new Vector2(Constants.ScreenWidth, 0), new Vector2(0, 0), Constants.MenuAnimationTime);

        knivesToShow = 0;
    }

    WidgetAnimation animLeft, animRight;
    public override void Enter() {
        if (!Statistics.Instance.GhostFaceRuns) {
            Statistics.Instance.UnlockAchievement(Achievements.only_creeping);
        }

        Font font = Constants.HudFont1;
        float fontHeight = TextWidget.MeasureString("W", font).y;

        int numStyles = GameStateManager.Instance.Score.ScoreEntries.Count;

        styleWidgets = new List<WidgetGroup>();
        // One page per score entry. The left column, 180 units wide and built only when the event
        // scored, stacks the victim name, its pointer sprite, the total and a
        // base-times-multiplier line; to its right the event and each bonus get a line.
        foreach (Score.ScoreEventEntry scoreEntry in GameStateManager.Instance.Score.ScoreEntries) {
            WidgetGroup scorePanel = new WidgetGroup(string.Empty);

            Vector2 position = Vector2.zero;

            SpriteWidget sprite;
            TextWidget text;



            int totalScore = scoreEntry.TotalScore();
            if (scoreEntry.eventScore.score > 0) {
                sprite = new SpriteWidget("HUD/Pointer_" + scoreEntry.victimType);
                // The column is a name line, the sprite, the total plus a blank line, and the
                // breakdown line, so 4 font lines plus the sprite height are centered in the band.
                position.y = (darkenRect.height - (4 * fontHeight + sprite.GetHitRect().height)) / 2;
                text = new TextWidget(font, Localization.GetString("TEXT_" + scoreEntry.victimType), new Vector2(180, fontHeight));
                text.SetAlignment(TextAnchor.UpperCenter);
                text.SetColor(Color.white);
                position.x = (180 - text.GetHitRect().width) / 2;
                scorePanel.AddWidget(text, position);

                position.x = (180 - sprite.GetHitRect().width) / 2;
                position.y += fontHeight;
                scorePanel.AddWidget(sprite, position + new Vector2(0, -5));

                text = new TextWidget(Constants.MainMenuFont, totalScore.ToString());
                text.SetAlignment(TextAnchor.UpperCenter);
                text.SetColor(Color.white);
                position.x = (180 - text.GetHitRect().width) / 2;
                position.y += sprite.GetHitRect().height;
                scorePanel.AddWidget(text, position);

                // Integer division recovers the base: a total of 250 at multiplier 2 shows 125
                // x2, so the multiplier must not be 0.
                text = new TextWidget(font, "" + totalScore / scoreEntry.multiplier + "  x" + scoreEntry.multiplier);
                text.SetAlignment(TextAnchor.UpperCenter);
                text.SetColor(Color.white);
                position.x = (180 - text.GetHitRect().width) / 2;
                position.y += 2 * fontHeight;
                scorePanel.AddWidget(text, position);
            }
            position.x = 180;
            position.y = 0;

            float lineHeight = fontHeight * 1.0f;
            int numLines = scoreEntry.bonusScores.Count;
            if (scoreEntry.eventScore.score > 0) {
                ++numLines;
            }

            // The line count includes the event line. With 3 lines the list starts 3.5 - 1.5 = 2
            // lines down; from 7 lines on it starts at the band's top and further lines run below
            // it.
            position.y = darkenRect.height / 2 - Mathf.Clamp(numLines, 0, 7) * lineHeight / 2; // Center text for consistent display

            // Event score
            Vector2 widgetPos = Vector2.zero;
            if (scoreEntry.eventScore.score > 0) {
                text = new TextWidget(font, "+" + scoreEntry.eventScore.score);
                text.SetAlignment(TextAnchor.UpperRight);
                text.SetColor(Color.white);
                // Each +score is right-aligned to end 85 units into the list, and its text starts
                // at 105, leaving a gap between the two.
                widgetPos.x = 85 - text.GetHitRect().width;
                scorePanel.AddWidget(text, position + widgetPos);

                text = new TextWidget(font, scoreEntry.eventScore.text, new Vector2(500, fontHeight));
                text.SetAlignment(TextAnchor.UpperLeft);
                text.SetColor(Color.white);
                widgetPos.x = 105;
                scorePanel.AddWidget(text, position + widgetPos);

                position.y += lineHeight;
            }


            foreach (Score.ScoreEntry score in scoreEntry.bonusScores) {
                widgetPos = Vector2.zero;
                text = new TextWidget(font, "+" + score.score);
                text.SetAlignment(TextAnchor.UpperRight);
                text.SetColor(Color.white);
                widgetPos.x = 85 - text.GetHitRect().width;
                scorePanel.AddWidget(text, position + widgetPos);



                text = new TextWidget(font, score.text, new Vector2(500, fontHeight));
                text.SetAlignment(TextAnchor.UpperLeft);
                text.SetColor(Color.white);
                widgetPos.x = 105;
                scorePanel.AddWidget(text, position + widgetPos);


                position.y += lineHeight;
            }

            position.x = (Constants.ScreenWidth - 765) / 2; //Center widget in horizontal
            position.y = darkenRect.y + 5; // Space between line and last transition's sentence

            // The page is wrapped in an outer group so the shared slide animation moves the whole
            // page; every page starts hidden and only the first is entered below.
            scorePanel.SetPosition(Vector2.zero);
            WidgetGroup animatedScorePanel = new WidgetGroup(string.Empty);
            animatedScorePanel.AddWidget(scorePanel, position);
            animatedScorePanel.SetAnimation(animRight);
            animatedScorePanel.Hide();

            styleWidgets.Add(animatedScorePanel);
        }
        currentStyle = 0;
        nextStyle = -1;
        introRunning = true;

        score = 0;
        stars = 0;
        // Requires at least one score entry, because index 0 is read here and when the first page
        // is entered.
        scoreLeft = GameStateManager.Instance.Score.ScoreEntries[currentStyle].TotalScore();
        knivesToShow = 0;
        knifeDelay = knifeDelayStart;
        currentKnife = 0;

        styleWidgets[currentStyle].Enter();

        // Music is stopped for the level-complete sound and started again in Exit.
        base.Enter();
        exiting = false;
        SoundFile.StopBackGroundMusic();
        levelCompleteSound.Play();

        if (!Settings.Instance.Global.FirstLevelPlayed) {
            Settings.Instance.Global.FirstLevelPlayed = true;
        }
    }


    public override void Update(float deltaTime) {
        base.Update(deltaTime);

        // Every page is updated, not only the current one, so a leaving page finishes its slide
        // out.
        foreach (WidgetGroup widgetGroup in styleWidgets) {
            widgetGroup.Update(deltaTime);
        }

        if (!introRunning) {
            navLeft.Update(deltaTime);
            navRight.Update(deltaTime);
            // After the intro, the switch to the incoming page happens only once its slide-in has
            // finished.
            if (nextStyle != -1 && nextStyle != currentStyle && !styleWidgets[nextStyle].Animating) {
                currentStyle = nextStyle;
                nextStyle = -1;
            }
        } else if (!Animating && !styleWidgets[currentStyle].Animating) {
            // During the intro each step waits until the menu and the current page stop animating,
            // and a pending page switch is completed first, so counting starts only after the
            // slides settle.
            if (nextStyle != -1) {
                currentStyle = nextStyle;
                nextStyle = -1;
            }
            // The running score is not reset between pages, so the final score is the sum of every
            // page's total.
            if (scoreLeft > 0) {
                int scoreAdd = (int)(scoreLeft / scoreIncreaseSpeed);
                if (scoreAdd == 0) {
                    scoreAdd = 1;
                }
                int prevScore = score;
                score += scoreAdd;
                scoreLeft -= scoreAdd;

                // check which score text to display
                if (stars < 3) {
                    int[] scores = Constants.LevelScores[GameStateManager.Instance.Level].starScores;
                    // Each frame tests only the next threshold. Example: with thresholds 100, 200,
                    // 300, a count reaching 150 earns one star, and the label then shows the
                    // next-level text with 200.
                    if (score >= scores[stars]) {
                        knivesToShow++;
                        stars++;
                    }
                    if (stars < 3) {
                        if (stars > 0) {
                            targetScoreText.SetText(Localization.GetString("TEXT_NextLevel"));
                            targetScoreValue.SetText(Constants.LevelScores[GameStateManager.Instance.Level].starScores[stars].ToString());
                        }
                    } else {
                        targetScoreText.Hide();
                        targetScoreValue.Hide();
                    }
                }

                scoreText.SetText(score.ToString());
            } else if (currentStyle == styleWidgets.Count - 1) {
                // The last page has finished counting: knives drop one per delay, then the intro
                // ends. The high score is stored before the check on the next level decides
                // whether Continue appears.
                if (knivesToShow > 0) {
                    knifeDelay -= deltaTime;
                    if (knifeDelay < 0) {
                        knifeDelay = knifeDelayStart;
                        AddWidget(knifes[currentKnife++]);
                        slashSound.Play();
                        knivesToShow--;
                    }
                } else {
                    introRunning = false;
                    Statistics.Instance.SetLevelHighScore(GameStateManager.Instance.Level, score);

                    if (Statistics.Instance.IsLevelUnlocked(GameStateManager.Instance.Level + 1)) {
                        AddWidget(continueButton);
                    }

                }
            } else {
                // This is not the last page and nextStyle is -1 here, so NavigateRight always
                // starts the slide, and the next page's total becomes the amount left to count. A
                // page whose total is 0 moves straight on once the slide ends.
                NavigateRight(null);
                scoreLeft = GameStateManager.Instance.Score.ScoreEntries[nextStyle].TotalScore();
            }
        }
    }

    public override void Draw() {
        // The whole screen is dimmed behind the panel; the band and the pages are drawn over the
        // panel.
        GUI.DrawTexture(new Rect(0, 0, Constants.ScreenWidth, Constants.ScreenHeight), darken);
        base.Draw();
        if (!exiting) {
            GUI.DrawTexture(darkenRect, darken);
            // The incoming page is drawn first so the current page stays on top until the switch.
            if (nextStyle != -1) {
                styleWidgets[nextStyle].Draw();
            }
            styleWidgets[currentStyle].Draw();

            // Arrows appear only after the intro, and only toward pages that exist.
            if (!introRunning) {
                if (currentStyle > 0) {
                    navLeft.Draw();
                }
                if (currentStyle < styleWidgets.Count - 1) {
                    navRight.Draw();
                }
            }
        }
    }

    public override void Exit() {
        base.Exit();
        SoundFile.StartBackGroundMusic();
        exiting = true;
    }

    public void BackToMain(Widget sender) {
        buttonClickSound.Play();
        ((InGameMenuManager)manager).GameStateManager.GotoMainMenu();
    }

    public void RetryLevel(Widget sender) {
        buttonClickSound.Play();
        ((InGameMenuManager)manager).GameStateManager.RetryLevel();
    }

    public void ContinueGame(Widget sender) {
        buttonClickSound.Play();
        // Clamped so Continue never targets a level past the last: at Level == MaxLevels it stays
        // MaxLevels.
        Constants.GoToLevelSelect = Mathf.Min(GameStateManager.Instance.Level + 1, Constants.MaxLevels);
        ((InGameMenuManager)manager).GameStateManager.GotoMainMenu();
    }

    public void PostSocialNotification(Widget sender) {
        // Allowed only after the intro, when the score has finished counting; the HD text key is
        // chosen when the screen is 1024 pixels wide.
        if (OpenFeint.hasUserApprovedFeint && !introRunning) {
            string levelname = Localization.GetString("TEXT_LevelTitle" + GameStateManager.Instance.Level.ToString());
            OpenFeint.SendSocialNotification(string.Format(Localization.GetString("TEXT_SocialNotification" + (Screen.width == 1024 ? "HD" : string.Empty)), score.ToString(), levelname));
        }
    }

    public void NavigateLeft(Widget sender) {
        // Ignored while a slide is pending or on the first page; NavigateRight does the same on
        // the last page.
        if (nextStyle == -1 && currentStyle > 0) {
            nextStyle = currentStyle - 1;
            StartAnimations();
        }
    }

    public void NavigateRight(Widget sender) {
        if (nextStyle == -1 && currentStyle < styleWidgets.Count - 1) {
            nextStyle = currentStyle + 1;
            StartAnimations();
        }
    }

    private void StartAnimations() {
        // Moving to a later page, the current page takes animLeft and the next takes animRight;
        // moving back swaps them. Show before Exit and Hide before Enter set each page's
        // visibility before its animation starts.
        if (nextStyle > currentStyle) {
            styleWidgets[currentStyle].SetAnimation(animLeft);
            styleWidgets[nextStyle].SetAnimation(animRight);
        } else {
            styleWidgets[currentStyle].SetAnimation(animRight);
            styleWidgets[nextStyle].SetAnimation(animLeft);
        }

        styleWidgets[currentStyle].Show();
        styleWidgets[currentStyle].Exit();
        styleWidgets[nextStyle].Hide();
        styleWidgets[nextStyle].Enter();
    }
}

public class MissMenu : Menu {

    /// <summary>
    /// Seconds left before the menu closes itself; 0 means no countdown is running.
    /// </summary>
    private float visibleDuration;
    public MissMenu(MenuManager manager) : base(manager) {
        Font font = Constants.MainMenuFont;
        visibleDuration = 0;


        WidgetGroup panel = new WidgetGroup("Panel");
        SpriteWidget blastOff = new SpriteWidget("QTE/texture_kill_achieved");
        // The backdrop is tinted almost black so the white text stands out.
        blastOff.SetColor(new Color(0.1f, 0.1f, 0.1f));
        panel.AddWidget(blastOff, Vector2.zero);


        Rect spriteRect = blastOff.GetHitRect();
        Vector2 center = new Vector2((Constants.ScreenWidth - spriteRect.width) / 2, (Constants.ScreenHeight - spriteRect.height) / 2);
        float textWidth = spriteRect.width * 0.75f;
        float textHeight = TextWidget.MeasureString("W", font).y;

        TextWidget text = new TextWidget(font, Localization.GetString("TEXT_QTE_Miss"), new Vector2(textWidth, textHeight), 0.85f);
        text.SetColor(new Color(1f, 1f, 1f));

        // The text box is centered on the sprite and shifted right by 4% of its width, clear of
        // the icon placed at 6%.
        Vector2 textPos = new Vector2((spriteRect.width - textWidth) / 2 + spriteRect.width * 0.04f, (spriteRect.height - textHeight) / 2);
        panel.AddWidget(text, textPos);

        blastOff = new SpriteWidget("Menu/HUD/texture_icon_tutorial");
        panel.AddWidget(blastOff, new Vector2(spriteRect.width * 0.06f, (spriteRect.height - blastOff.GetHitRect().height) / 2));

        // Slides in from one screen width to the right of center.
        panel.SetAnimation(new WidgetAnimation(center + new Vector2(Constants.ScreenWidth, 0), center, Constants.MenuAnimationTime));
        AddWidget(panel);
    }

    /// <summary>
    /// Handles the enter and exit flags itself instead of calling base.Update, then updates the
    /// widgets from last to first.
    /// </summary>
    public override void Update(float deltaTime) {
        if (mustEnter) {
            foreach (Widget widget in widgets) {
                widget.Enter();
            }
            mustEnter = false;
        }
        if (mustExit) {

            foreach (Widget widget in widgets) {
                widget.Exit();
            }
            mustExit = false;
        }
        for (int i = widgets.Count - 1; i >= 0; --i) {
            widgets[i].Update(deltaTime);
        }
        // The exit is requested one animation length early so the slide-out ends when the time
        // runs out: shown for 3 seconds with 0.5-second animations, the exit starts at 2.5
        // seconds. mustExit is acted on in the next Update.
        if (visibleDuration > 0) {
            visibleDuration -= deltaTime;
            if (visibleDuration <= Constants.MenuAnimationTime) {
                mustExit = true;
                visibleDuration = 0;
            }
        }
    }

    public override void Enter() {
        base.Enter();
        // The countdown starts after base.Enter; a value of 0 or less never triggers the automatic
        // exit.
        visibleDuration = Constants.GhostFaceFreezePenaltyWhenQTEMiss;
    }
}
