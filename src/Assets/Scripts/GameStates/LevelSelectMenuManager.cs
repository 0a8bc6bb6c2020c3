/*
 * Holds one level-select menu per level, built up front under the keys selectLevel1 to
 * selectLevel6. Their buttons cast their manager to this type to reach MenuStateManager for
 * navigation.
 */
using UnityEngine;

public class LevelSelectMenuManager : MenuManager
{
	MenuStateManager menuManager;
	
	public LevelSelectMenuManager(MenuStateManager menuManager)
	{
		this.menuManager = menuManager;
		AddMenu("selectLevel1", new LevelSelectMenu(this, 1));
		AddMenu("selectLevel2", new LevelSelectMenu(this, 2));
		AddMenu("selectLevel3", new LevelSelectMenu(this, 3));
		AddMenu("selectLevel4", new LevelSelectMenu(this, 4));
		AddMenu("selectLevel5", new LevelSelectMenu(this, 5));
		AddMenu("selectLevel6", new LevelSelectMenu(this, 6));
	}
	
	public MenuStateManager MenuStateManager
	{
		get { return menuManager; }
	}
}
