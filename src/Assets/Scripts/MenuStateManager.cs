/**
	Menu state controller
	
	This class changes the state of the Menu-system
	according to the menu events and player input.

	The game actually has 3 states:
		Main menu		shows the different options 
		Select Level 	shows the different levels
		VictimInfo		shows info about victims

	First implementation is a simple state machine. 
	This can be transformed into a stack of ordered states
	where you can walk back into the chain using the back button.

*/

using System;
using UnityEngine;

public class MenuStateManager : MonoBehaviour
{
    public enum MenuState
    {
        Main,
        Credits,
        GotoLevelSelect,    // Transition state: waiting for the menu to disappear
        LevelSelect,
        VictimInfo
    }

		// For changing the level and victim info menu
	private enum VictimInfoMenuExternWidgetChange {
		None,               // No widgets change
		Counter,			// Only the counter changes
		Next,				// The next buton is added
		Prev,				// The previous button is added
		NextPrev,			// Both buttons are added
		Clear				// clear all external widgets, (when victim is locked)
	};


    private MainMenuManager menuManager;
    private LevelSelectMenuManager levelSelectManager;
    private VictimInfoMenuManager victimInfoManager;
    private MenuState currentState;
    private Boolean checkedForLicense;
    private float checkForLicenseTimeout;

    
	// Fields below are for the Level/Victim info state
	// new victim buttons
    private BouncingWidget previousVictimWidget;
    private Vector2 previousButtonPosition;

    private BouncingWidget nextVictimWidget; 
    private Vector2 nextButtonPosition;
    
    // The 'collection' of external menu widgets
    //Animation for the indicator widgets
    private WidgetGroup generalGroupWidgetAnimation;
    
    // Animations for the victim menu
    private WidgetAnimation enterAnimation;
    private WidgetAnimation exitAnimation;

    //sound for back button
    private SoundFile buttonClickSound;

    //state of the extern animation widgets change inside the victim info menu
	VictimInfoMenuExternWidgetChange victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.None;

    //copy of victimInfoManager.ActiveMenu to knew which menu hast to hide
    private VictimInfoMenu prevVictimMenu;

    //on which level the user is
	public int arrayLocation { get; set; }



	/// <summary>
	/// For testing only. Later on save to playerdata file.
	/// </summary>
	/// 
	/// currentAvailableLevel[x] = lijst van str mogelijke levels, hierin staat welke niveaus aangespeeld kunnen worden.
	private int[] currentAvailableLevel = new int[Constants.MaxLevels];
	
	
	//Width vector used as default animation modifier
	private Vector2 screenWidthVector;

	
	

    void Start()
    {
		//Used as default vector, movement over the screen, default animation.
		screenWidthVector = new Vector2(Constants.ScreenWidth, 0);

		buttonClickSound = new SoundFile ("Audio/button_click_07", null, false);

		// Only the first six entries are filled, so MaxLevels must be at least 6; any further
		// entries stay 0.
		currentAvailableLevel[0] = 1;
		currentAvailableLevel[1] = 2;
		currentAvailableLevel[2] = 3;
		currentAvailableLevel[3] = 4;
		currentAvailableLevel[4] = 5;
		currentAvailableLevel[5] = 6;
		menuManager = new MainMenuManager(this);
		menuManager.GotoMenu("mainmenu");

		levelSelectManager = new LevelSelectMenuManager(this);
		victimInfoManager = new VictimInfoMenuManager(this);


		currentState = MenuState.Main;

		// Init the animation widget group
		generalGroupWidgetAnimation = new WidgetGroup("generalAnimation");
		generalGroupWidgetAnimation.SetAnimation(new WidgetAnimation(screenWidthVector, new Vector2(), Constants.MenuAnimationTime));

		// Init the animations
		enterAnimation 		= new WidgetAnimation(screenWidthVector,  new Vector2(), Constants.MenuAnimationTime);
		exitAnimation 		= new WidgetAnimation(-screenWidthVector, new Vector2(), Constants.MenuAnimationTime);

		float border 	= 5;
		Font font 		= Constants.LvlVicMenuFont;
		
		// NEXT animated widget
		if (nextVictimWidget == null)
		{
			nextVictimWidget 			= new BouncingWidget("Menu/Button_Next-Back", BouncingWidget.Direction.Left);
			// Right-aligned with a 5-unit border at 37% height. For example, screen width 1024 and
			// button width 64 give x = 955.
			nextButtonPosition 			= new Vector2(Constants.ScreenWidth - nextVictimWidget.GetHitRect().width - border, Constants.ScreenHeight * 0.37f);
			nextVictimWidget.SetAnimation(new WidgetAnimation(nextButtonPosition, nextButtonPosition, Constants.MenuAnimationTime));

			nextVictimWidget.OnTouched 	+= NextVictimPressed;
			nextVictimWidget.mirrorTextureHorizontal = true;
		}

		// PREVIOUS animated widget
		if (previousVictimWidget == null)
		{
			previousVictimWidget 		= new BouncingWidget("Menu/Button_Next-Back", BouncingWidget.Direction.Right);
			previousButtonPosition 		= new Vector2(border, Constants.ScreenHeight * 0.37f);
			previousVictimWidget.SetAnimation(new WidgetAnimation(previousButtonPosition, previousButtonPosition, Constants.MenuAnimationTime));

			previousVictimWidget.OnTouched += PrevVictimPressed;
		}

		// GoToLevelSelect is 1-based and arrayLocation 0-based. It is reset to -1 so the jump
		// happens only once.
		if (Constants.GoToLevelSelect > 0)
		{
			currentState = MenuState.LevelSelect;
			arrayLocation = Constants.GoToLevelSelect - 1;
			LevelSelect(Constants.GoToLevelSelect, true);

			Constants.GoToLevelSelect = -1;
		}

		SoundFile.changeMusicVolume();
		SoundFile.changeFXVolume();
		Game.UnPause();

		// check license
		checkedForLicense = false;
		checkForLicenseTimeout = 0;
	}

	/// <summary>
	/// Update this instance, states.
	/// </summary>
	void Update()
	{
		// Retries every 10 s of real time until the genuineness check becomes available. The first
		// attempt comes after 10 s, since the timeout starts at 0. It can only clear
		// ValidApplication, never set it.
		if (!checkedForLicense && (Time.realtimeSinceStartup - checkForLicenseTimeout > 10) ) {
			checkForLicenseTimeout = Time.realtimeSinceStartup;
			Debug.Log("Checking license");
			// Only works on release build.
			if (iPhoneUtils.isApplicationGenuineAvailable) {
				if (!iPhoneUtils.isApplicationGenuine) {
					Constants.ValidApplication = false;
				}
				Debug.Log("License is " + (Constants.ValidApplication ? "" : "NOT ") + "valid");
				checkedForLicense = true;
			} else {
				Debug.Log("Can't reach license server");
			}	
		}

        switch(currentState)
        {
            case MenuState.Main:
                break;
            // Waits for the main menu to finish hiding before level select takes over.
            case MenuState.GotoLevelSelect:
                if (!menuManager.ActiveMenu.Visible)
                {
                    currentState = MenuState.LevelSelect;
                }
                break;
            case MenuState.LevelSelect:
                levelSelectManager.Update();
                break;
			case MenuState.VictimInfo:
				victimInfoManager.Update();
            break;
			
            default:
            {
                Game.UnPause();
                break;
            }
		}
		
        menuManager.Update();

		// Add or substract external widgets for animation from the current victim menu, new victim menu is add if needed
		if (victimInfoChangeStateExternWidgets != VictimInfoMenuExternWidgetChange.None)
		{
			RemoveWidgetsFromPrevVicMenu();
			AddWidgetsToNewVicMenu();
		}
    }
   
    /// <summary>
    /// Draws the current menu, takes the screen scaling into account.
    /// </summary>
    private void OnGUI()
    {
        // Backup starting matrix before scaling
        Matrix4x4 startmatrix = GUI.matrix;
            
        // Set matrix for GUI functions so drawing coords get scaled accordingly.
        GUIUtility.ScaleAroundPivot(ResourcesManager.Instance.ScaleVector, Vector2.zero);

        switch(currentState)
        {
            case MenuState.Main:
            case MenuState.Credits:
            case MenuState.GotoLevelSelect:
                menuManager.Draw();
                break;
            case MenuState.LevelSelect:
                levelSelectManager.Draw();
                break;
			case MenuState.VictimInfo:
				victimInfoManager.Draw();
            break;
            default:
                Game.UnPause();
                break;
        }
            
        // restore drawing 
        GUI.matrix = startmatrix;
    }

	#region MainMenu
	/// <summary>
	/// Credits menu. 
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="next">If set to <c>true</c> next.</param>
	public void CreditsMenu(int count, Boolean next)
	{

		currentState = MenuState.Credits;
		menuManager.GotoMenu("credits");
	}


	/// <summary>
	/// Main menu. 
	/// </summary>
	public void MainMenu()
	{
		currentState = MenuState.Main;
		menuManager.GotoMenu("mainmenu");
	}

	/// <summary>
	/// Options menu.
	/// </summary>
	public void OptionsMenu()
	{
		currentState = MenuState.Main;
		menuManager.GotoMenu("options");
	}

	/// <summary>
	/// Loads the menu.
	/// </summary>
	/// <param name="levelNumber">Level number.</param>
	public void LoadMenu(int levelNumber)
	{
		// Nothing happens when the license check has failed.
		if(Constants.ValidApplication){

			currentState = MenuState.Main;

			//Set the correct levelname
			LoadingMenu load = (LoadingMenu)menuManager.GetMenu("loadingmenu");
			// Scene name is "level" plus the number, e.g. 3 gives "level3".
			load.LevelName = "level" + levelNumber;
			
			// Only load the menu when it isn't pressed multiple times
			if (menuManager.ActiveMenu != null)
				menuManager.ActiveMenu.Hide();

			menuManager.GotoMenu("loadingmenu");
		}
		
	}
	
	#endregion
	
	#region LevelMenu

	/// <summary>
	/// Levels the select.
	/// </summary>
	/// <param name="count">Count.</param>
	/// <param name="nextLevel">If set to <c>true</c> next level.</param>
	public void LevelSelect(int count, Boolean nextLevel)
    {
        if (menuManager.ActiveMenu != null)
            menuManager.ActiveMenu.Hide();

        currentState = MenuState.LevelSelect;
        // Count is clamped into 1..MaxLevels, so 0 opens "selectLevel1".
        LevelSelectMenu menu = (LevelSelectMenu)levelSelectManager.GetMenu("selectLevel" + Mathf.Clamp(count, 1, Constants.MaxLevels));
		
        if (nextLevel)
			menu.NextAnimation();
        else
			menu.PrevAnimation(); 

        levelSelectManager.GotoMenu("selectLevel" + Mathf.Clamp(count, 1, Constants.MaxLevels));
    }

	#endregion 

	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="Location">Location.</param>
	public int GetArrayValue (int Location)
	{
		// No bounds check; Location must be within 0..GetArraySize()-1.
		return currentAvailableLevel [Location];
	}

	/// <summary>
	/// Gets the size of the array.
	/// </summary>
	/// <returns>The array size.</returns>
	public int GetArraySize ()
	{
		return currentAvailableLevel.Length;
	}


	/// <summary>
	/// Gets the level manager.
	/// </summary>
	/// <returns>The level manager.</returns>
   public LevelSelectMenuManager GetLevelManager()
   {
           return levelSelectManager;
   }


	/// <summary>
	/// PrevVictimPressed called by bouncing widget. For button pressed.
	/// </summary>
	/// <param name="sender">The sending bouncing widget.</param>
    public void PrevVictimPressed (Widget sender)
    {
        buttonClickSound.Play();
        // The current menu is kept so Update can detach the external widgets from it later.
        prevVictimMenu = (VictimInfoMenu) victimInfoManager.ActiveMenu;
        LoadVictimInfoMenu(prevVictimMenu.levelNr, 1);
    }
    
	/// <summary>
	/// NextVictimPressed called by bouncing widget. For button pressed.
	/// </summary>
	/// <param name="sender">The sending bouncing widget.</param>
    public void NextVictimPressed (Widget sender)
    {
        buttonClickSound.Play();
        prevVictimMenu = (VictimInfoMenu) victimInfoManager.ActiveMenu;
        // Direction code 2 means next, 1 means previous.
        LoadVictimInfoMenu(prevVictimMenu.levelNr, 2);
    }

	/// <summary>
	/// Loads the victim info menu. And handles animations of victim menus.
	/// </summary>
	/// <param name="victimMenuDirectionChange">  0 = New menu, 1 = Prev menu, 2 = Next menu </param>
	/// <param name="levelNumber">Level number.</param>
    public void LoadVictimInfoMenu (int levelNumber, int victimMenuDirectionChange)
    {
		// singals for not animating first victim menu.
		if ((victimMenuDirectionChange == 0) && (victimInfoManager.ActiveMenu != null))
			victimInfoManager.ActiveMenu.Hide ();

        currentState = MenuState.VictimInfo;

		// The pointer moves before GetVictimName is called, so the name refers to the new victim.
		LevelSelectMenu levelMenu = (LevelSelectMenu)levelSelectManager.GetMenu("selectLevel"  + levelNumber);
		
		if (victimMenuDirectionChange == 1)
		    levelMenu.MoveVictimArrayPointerToPrevVictim ();
		else if (victimMenuDirectionChange == 2)
			levelMenu.MoveVictimArrayPointerToNextVictim ();

		//Get new victim menu
		VictimInfoMenu menu = (VictimInfoMenu) victimInfoManager.GetMenu (levelMenu.GetVictimName ());
		menu.levelNr = levelNumber;
		
		// Add animation widgets for victim menu animations.
		if (victimMenuDirectionChange == 1) {
		// Both animations end at the origin. Enter starts one screen width right and exit one
		// screen width left, so here the new menu slides in from the left.
		prevVictimMenu.MenuSwitchAnimation(enterAnimation);
		menu.MenuSwitchAnimation(exitAnimation);

		//UI INDICATOR Widgets animation, move out screen if arrow pressed
		generalGroupWidgetAnimation.SetAnimation(exitAnimation);
		}
		// Victim menu arrow animation, move in from the left to the center.
		else if (victimMenuDirectionChange == 2) {
			// Old menu gets the exit animation
			prevVictimMenu.MenuSwitchAnimation(exitAnimation);
			// The new menu slides in from the right.
			menu.MenuSwitchAnimation(enterAnimation);

			//UI INDICATOR Widgets animation, move in screen if arrow pressed
			generalGroupWidgetAnimation.SetAnimation(enterAnimation);
		}

		int 	arrayPointer 	= levelMenu.victimArrayPointerPosition;
		int		arraySize		= levelMenu.GetVictimListCount();

		// Change extern widgets state
		// |< <>
		if ((arrayPointer + 1 < arraySize) && (arrayPointer > 0))
			victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.NextPrev;
		// < <|
		else if ((arrayPointer + 1 == arraySize) && (arrayPointer > 0))
			victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.Prev;
		else if ((arrayPointer == 0) && (arraySize > 1))
			victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.Next;
		else 
			victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.Counter;
		
		// Add the widgets to the victim, victim is always visible, 
		// this only adds the pointer to the animation collection of the victim, removing the pointer from the victim
		// is done by the victim.
		menu.AddExternWidget (generalGroupWidgetAnimation);
		// Hidden here; AddWidgetsToNewVicMenu calls Enter on the next Update to animate it back.
		generalGroupWidgetAnimation.Hide ();

		// Show the victim
		((VictimInfoMenu) victimInfoManager.GetMenu (levelMenu.GetVictimName ())).SetPageIndictor (arrayPointer, arraySize);
        victimInfoManager.GotoMenu (levelMenu.GetVictimName ());
    }

	/// <summary>
	/// Exits the victim info menu, without changing any sprites.
    /// (for locked menu)
	/// </summary>
	/// <param name="menu">Menu.</param>
	public void ExitVictimInfoMenu (VictimInfoMenu menu)
	{
		// Sets Clear so the next Update detaches the group from this menu and drops
		// prevVictimMenu. No arrows are re-added.
		prevVictimMenu = menu;
		victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.Clear;
		generalGroupWidgetAnimation.SetAnimation(enterAnimation);
	}

	/// <summary>
	/// Adds the widgets to new victim menu.
	/// </summary>
    private void AddWidgetsToNewVicMenu ()
    {
		// Add the arrows to the new victim menu widget group.
		switch (victimInfoChangeStateExternWidgets) {
			// ResetBounce runs before each add so an arrow restarts its bounce.
			case VictimInfoMenuExternWidgetChange.Prev:  previousVictimWidget.ResetBounce();
				generalGroupWidgetAnimation.AddWidget(previousVictimWidget, previousButtonPosition);
				break;
			case VictimInfoMenuExternWidgetChange.Next: nextVictimWidget.ResetBounce();
				generalGroupWidgetAnimation.AddWidget(nextVictimWidget, nextButtonPosition);
				break;
			case VictimInfoMenuExternWidgetChange.NextPrev:  previousVictimWidget.ResetBounce();
				generalGroupWidgetAnimation.AddWidget(previousVictimWidget, previousButtonPosition);
				nextVictimWidget.ResetBounce();
				generalGroupWidgetAnimation.AddWidget(nextVictimWidget, nextButtonPosition);
				break;
			default: break;
		}
		
		// State is adjusted, no need to animate extern widgets
		victimInfoChangeStateExternWidgets = VictimInfoMenuExternWidgetChange.None;
		
		// Animate victim menu widgets.
		generalGroupWidgetAnimation.Enter();
    }

	/// <summary>
	/// Removes the widgets from prev victim menu.
	/// </summary>
    private void RemoveWidgetsFromPrevVicMenu() 
    {
		// Only do this if there is an previous victim menu
		if(prevVictimMenu != null) {
			// Maintain the pointer to the widget array
			prevVictimMenu.RemoveExternWidget(generalGroupWidgetAnimation);
			
			//USE Animation widget will not show previous and next
			generalGroupWidgetAnimation.RemoveWidget(previousVictimWidget);
			// Both arrows are removed so only those chosen for the new position get re-added.
			generalGroupWidgetAnimation.RemoveWidget(nextVictimWidget);
		}

		// If victim is locked and has been hidden, clear all external menu widgets.
		if (victimInfoChangeStateExternWidgets == VictimInfoMenuExternWidgetChange.Clear)
		{
			// Clear relies on prevVictimMenu having been set by ExitVictimInfoMenu. Nulling it
			// stops a later removal from the hidden menu.
			prevVictimMenu.MenuSwitchAnimation(enterAnimation);
			prevVictimMenu = null;
		}
    }
}
