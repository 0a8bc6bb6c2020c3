/**
	Game state controller
	
	This class changes the state of the game
	according to the game events and player input.
	
	The game has a simple rally for a game state:
		Intro       // Logos / opening sequence
		Play        // Playing the actual game
		LevelDone   // Wrap up animation after all victims are dispatched
		GameOver	// Player died before completion of level

*/
using System;
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this, so it refers to the most recently awakened manager in the loaded scene.
    /// </summary>
    public static GameStateManager Instance  = null;

    public int Level; // Current Level;

    // Shortcuts to helper components
    private MenuManager menuManager;
    private HUDMenu hud;
    /// <summary>
    /// These three flags are set once their tip has been passed to ShowTip. Each tutorial tip is
    /// then tried at most once per scene load.
    /// </summary>
    private Boolean tutorialTip1;
    private Boolean tutorialTip2;
    private Boolean tutorialTip3;
    
    // Game state
    public GameStateManager.GameState CurrentState;

    public Score Score;

	// Timing the game
	public float GameTime;
	
    // Counters so we know when all victims are dispatched.
    public int VictimCount;
    public int VictimsKilled;

    public float QteTimeout = 3.0f;
    public float QteTollerance = 50.0f;
	
    // Used for setting up tests
    public bool isTesting = true;

    public Transform VictimSlashQTE;

    private GhostFace ghostFace;

	/// <summary>
	/// This is static, so it survives the scene reload started from RetryLevel. Start reads it and
	/// then clears it, so only a retried level skips the intro and loading menu.
	/// </summary>
	private static bool isRestarting = false;

    public enum GameState
    {
        Intro,          // Looking at intro / not started yet.
        Play,           // Actually playing the game
        LevelDone,      // Winding down animation
        GameOver,       // You're going to die fater!
        RestartLevel,
        QuitGame,
        Paused,
        KillVictimQTE,  // blocking screen for kill victim event
        CutScene
    }


    void Awake()
    {
        Instance = this;

        // Obtain reference
        Score = GameObject.Find("LevelRunner").GetComponent<Score>();
        ghostFace = (GhostFace) FindObjectOfType(typeof(GhostFace));

        // Save settings (to disk)
        Settings.Instance.Save();
    }

    void Start()
    {
        // menuManager and hud are created here, not in Awake. Update and OnGUI therefore depend on
        // Start having already run.
        menuManager = new InGameMenuManager(this);
        hud = new HUDMenu(null, Level);
        hud.Enter();

        Game.UnPause();
        // A retry goes straight to Play with the map shown. A normal load starts in Intro with the
        // loading menu open.
        if (isRestarting) {
            CurrentState = GameState.Play;
            hud.ShowMap();
        }
        else {
            CurrentState = GameState.Intro;
            menuManager.GotoMenu("loading");
        }
        isRestarting = false;
        Statistics.Instance.StartLevel();
        GameTime = 0;
    }

    void Update()
    {
        menuManager.Update();

        switch(CurrentState)
        {
            case GameState.Intro:
                {
                    hud.Update (0.16f);
                    // frameCount > 1 skips the very first frame. Once Game.Pause runs, IsPaused
                    // stays true, so the volume setup and the pause happen only once. Something
                    // else must then unpause the game and leave the Intro state. The HUD is
                    // advanced by a fixed 0.16 here rather than by deltaTime.
                    if (Time.frameCount > 1 && !Game.IsPaused()) {
                        SoundFile.changeMusicVolume ();
                        SoundFile.changeFXVolume ();
                       
                        Game.Pause ();
                    }
                    break;
                }
            case GameState.GameOver:
                {
                    // handled by GhostFaceDies();
                    break;
                }
                
            case GameState.RestartLevel:
                {
                    // handled by menu events
                    if (!menuManager.ActiveMenu.Visible) {
                        // The reload waits until the active menu reports it is no longer visible.
                        // This lets the menu closed by RetryLevel finish hiding before the scene
                        // changes.
                        Application.LoadLevel(Application.loadedLevel);
                    }
                    break;
                }
                
            case GameState.QuitGame:
                {
                    // handled by menu events
                    if (!menuManager.ActiveMenu.Visible) {
                        Application.LoadLevel("menu");
                    }
                    break;
                }
                
            case GameState.Play:
                {
                    GameTime += Time.deltaTime;
                    hud.Update(Time.deltaTime);
		            
                    // Check level done
                    if (VictimsKilled == VictimCount && !isTesting)
                    {
                        foreach (Victim v in VictimSpawner.VictimList)
                        {
                            v.StopAI();
                        }
                        CurrentState = GameState.LevelDone;
                        Score.ScoreEndOfLevel();
                    }
                    break;
                }
                
            case GameState.Paused:
                {
                    // handled by HUD events
                    break;
                }
            case GameState.LevelDone:
                {
                    // This waits until Score has no events showing. Game.Pause follows at once, so
                    // the IsPaused test stops the level-complete menu from being opened again on
                    // later frames.
                    if (!Score.ShowingEvents() && !Game.IsPaused()) {
	                    menuManager.GotoMenu("levelcomplete");
	                    Game.Pause();
	                }
                    break;
                }
            default:
                {
                    break;
                }
        }
        // This runs in every state, including paused ones, until the first level has been marked
        // as played.
        if (!Settings.Instance.Global.FirstLevelPlayed) {
        	TutorialTips ();
	}
    }

    public void OnGUI()
    {
        // only draw on repaint
        if (Event.current.type != EventType.Repaint) return;

        // The GUI matrix is scaled for drawing and then restored. The draw order puts menus above
        // the score, and the score above the HUD.
        Matrix4x4 startmatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(ResourcesManager.Instance.ScaleVector, Vector2.zero);
        hud.Draw();
        Score.Draw ();
        menuManager.Draw ();
        GUI.matrix = startmatrix;
    }
    #region Menu stuf

    /**
     * Unload somehow gets called all the time, don't know why, but 
     * we use it as hook to unload all assets between level loading.
     */
    public void OnLevelWasLoaded(int level)
    {
        ResourcesManager.Instance.UnloadAll();
    }
    
    public void PauseGame ()
    {
        menuManager.GotoMenu("pause");
        Game.Pause ();
        CurrentState = GameState.Paused;
    }
    
    // Called after Intro title animations done,
    // show HUD.
    public void StartGame ()
    {
        // ContinueGame first closes the intro menu and enters Play. The HUD map is shown only
        // after that.
        ContinueGame ();
	    hud.ShowMap();
    }

    public void ContinueGame ()
    {
        menuManager.Exit ();
        Game.UnPause ();
        CurrentState = GameState.Play;
    }
    
    public void ToggleGame ()
    {
        // Any state other than Play resumes the game, including GameOver or an open QTE.
        if (CurrentState != GameState.Play)
            ContinueGame ();
        else
            PauseGame ();
    }
    
    public void GhostFaceDies ()
    {
	    menuManager.GotoMenu("gameover");
	    Game.Pause();
        // Pending score events are cleared so that no score animation plays behind the game-over
        // menu.
        Score.ClearAllEvents();
        CurrentState = GameState.GameOver;
    }

    public void StartLevel()
    {
        menuManager.Exit();
        CurrentState = GameState.Play;
        Game.UnPause();
    }

    public void RetryLevel()
    {
    	// The flag must be set before the reload. The RestartLevel branch of Update performs the
    	// reload once the menu has hidden.
    	isRestarting = true;
        menuManager.Exit();
        CurrentState = GameState.RestartLevel;
        Game.UnPause();
    }

    public void GotoMainMenu()
    {
        menuManager.Exit();
        CurrentState = GameState.QuitGame;
        Game.UnPause();
    }
    #endregion

    #region QTE
    public void StartKillVictimQTE (Victim.VictimType victimType) {
        // This guard stops a second QTE from starting while one is running. Update has no case for
        // KillVictimQTE, so the state remains until another method changes it.
        if (CurrentState != GameState.KillVictimQTE) {
            UnityEngine.Object QTEobject = Instantiate(VictimSlashQTE);
            SlashVictimQTE QTE = (SlashVictimQTE)(QTEobject as Component).GetComponent(typeof(SlashVictimQTE));
            QTE.SetupQTE(victimType, Score.ScoreMultiplier);
            CurrentState = GameState.KillVictimQTE;
            Game.Pause();

        }
    }

    public void ShowTip (TipMenu.Tip tip) {
        // A tip is shown if it has never been seen, or at any time before the first level has been
        // played. Only tips not yet seen are recorded, and the settings are saved straight away.
        if (!Settings.Instance.ShownTips.Contains(tip) || !Settings.Instance.Global.FirstLevelPlayed) {
            if (!Settings.Instance.ShownTips.Contains(tip)) {
                Settings.Instance.ShownTips.Add(tip);
                Settings.Instance.Save();
            }
            TipMenu tipMenu = (TipMenu)menuManager.GetMenu("tip");
            tipMenu.SetTip(tip);
            menuManager.GotoMenu("tip");
        }
    }

    #endregion

    #region HUD

    public Boolean IsHUDTouched()
    {
        return hud.IsHUDTouched();
    }
    
    public void UpdateMiniMap()
    {
        hud.UpdateMiniMap();
    }
    #endregion
    
    #region camera effect

    public void StartCutScene()
    {
        Game.Pause();
        // EndCutScene is the matching call that returns the game to Play and unpauses it.
        CurrentState = GameState.CutScene;
      
        CameraBehaviour camView = (CameraBehaviour)Camera.main.GetComponent(typeof(CameraBehaviour));
        camView.StartCutScene();
    }

    public void EndCutScene()
    {
        CurrentState = GameState.Play;
        Game.UnPause();
    }
    #endregion
    
    public void HideMenu ()
    {
        if (menuManager.ActiveMenu != null)
            menuManager.ActiveMenu.Hide();
    }
    
    public void ShowMissQTEMenu ()
    {
        menuManager.GotoMenu("QTEMiss");
    }
    
    
    #region scene loading

    public static AsyncOperation LoadScene(string sceneName)
    {
        return Application.LoadLevelAsync(sceneName);
    }
    #endregion

    #region Tips

    public void TutorialTips () {
    	// For example, at GameTime 16 with no tap and no drag, tips 1 and 2 have both been
    	// triggered, and tip 3 waits until after 20 seconds. Each flag is set even if ShowTip
    	// decides not to display the tip.
    	if (GameTime > 5 && !ghostFace.isTapped && !ghostFace.isDragged && !tutorialTip1) {
        	ShowTip (TipMenu.Tip.TutorialTip1);
        	tutorialTip1 = true;
    	}
    	if (GameTime > 15 && ghostFace.longestDragTime < 2 && !ghostFace.isDragged && !tutorialTip2) {
        	ShowTip (TipMenu.Tip.TutorialTip2);
        	tutorialTip2 = true;
    	}
        if (GameTime > 20 && !ghostFace.isTapped && !tutorialTip3) {
            ShowTip (TipMenu.Tip.TutorialTip3);
            tutorialTip3 = true;
        }
 	}
    #endregion
}
