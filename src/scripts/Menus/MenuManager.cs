/*
 * Holds named menus and switches between them with a back stack. A switch request stores the
 * target and asks the active menu to exit. Update finishes the switch once that menu is no longer
 * visible, and passes real elapsed time down to it. Start should run first so the first delta is
 * measured from it.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class MenuManager
{
    private Dictionary<string, Menu> menus;
    private Stack<Menu> previousMenus;
    private Menu activeMenu;
    private Menu nextMenu;

    private float previousTime;

    public MenuManager()
    {
        previousMenus = new Stack<Menu>();
        menus = new Dictionary<string, Menu>();

        activeMenu = null;
        nextMenu = null;
    }

    public Menu ActiveMenu
    {
        get
        {
            return activeMenu;
        }
    }
	
	public virtual void Start ()
	{
		previousTime = Time.realtimeSinceStartup;
	}

    public void AddMenu(string name, Menu menu)
    {
        // A second menu added under the same name replaces the first.
        menus[name] = menu;
    }
	
	public void ClearStack()
	{
	    previousMenus.Clear();
	}

    public void GotoMenu(string menu)
    {
        GotoMenu(menus[menu]);
    }

    internal Menu GetMenu(string menu)
    {
        return menus[menu];
    }

    private void GotoMenu(Menu menu)
    {
        nextMenu = menu;

        if(activeMenu == null)
        {
            switchToNextMenu();
        }
        else
        {
            activeMenu.Exit();
        }
    }

    public void Back()
    {
        if(previousMenus.Count > 0)
        {
            GotoMenu(previousMenus.Peek());
        }
    }

    public virtual void Update ()
    {
	    float now = Time.realtimeSinceStartup;
        float deltaTime = now - previousTime;
        previousTime = now;
        // Each step is capped at 0.05 seconds, so a 0.3 second stall still advances widgets by
        // only 0.05.
        if(deltaTime > 0.05f) deltaTime = 0.05f; // ugly, but keep the delta time small

        if(activeMenu != null) activeMenu.Update(deltaTime);

        if(nextMenu != null)
        {
            if(activeMenu == null || !activeMenu.Visible) {
                 switchToNextMenu();
            }
        }
    }

    private void switchToNextMenu()
    {
        bool goToCurrent = activeMenu == nextMenu;

        // Going to the menu on top of the stack counts as going back and pops it. Any other new
        // menu pushes the old one. Re-entering the current menu leaves the stack unchanged.
        bool goBack = previousMenus.Count != 0 && nextMenu == previousMenus.Peek();
        if(goBack)
        {
            previousMenus.Pop();
        }

        if(!goToCurrent && !goBack && activeMenu != null)
        {
            previousMenus.Push(activeMenu);
        }

        activeMenu = nextMenu;
        activeMenu.Enter();
        // A small update right after Enter makes the new menu run its pending widget Enter calls
        // at once, instead of one update later.
        activeMenu.Update(0.01f);
        nextMenu = null;

        Widget.TouchedWidget = null;
    }

    public virtual void Draw ()
    {
        if(activeMenu != null) activeMenu.Draw();
    }
	
	public void Exit()
    {
		if(activeMenu != null) activeMenu.Exit();
	}
}
