/*
 * Registers the main, loading, options and credits menus under fixed keys and exposes the
 * MenuStateManager their handlers cast back to.
 */
using UnityEngine;

public class MainMenuManager : MenuManager
{
    private MenuStateManager menuManager;

    public MainMenuManager(MenuStateManager menuManager)
    {
        this.menuManager = menuManager;
        AddMenu("mainmenu", new MainMenu(this));
		AddMenu("loadingmenu", new LoadingMenu(this));
		AddMenu("options", new OptionsMenu(this));
        AddMenu("credits", new Credits(this));
    }
	
	public MenuStateManager MenuStateManager
	{
		get { return menuManager; }
	}
}
