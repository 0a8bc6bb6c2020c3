/*
 * Registers one VictimInfoMenu for each listed victim type, keyed by the type's enum name, so
 * GotoMenu can be called with that name. It also exposes the state manager that those menus call
 * back into.
 */
using UnityEngine;

public class VictimInfoMenuManager : MenuManager {

    private MenuStateManager menuManager;

    public VictimInfoMenuManager(MenuStateManager menuManager)
    {
        this.menuManager = menuManager;

        // Each menu gets this manager and casts it back to reach MenuStateManager. A type left out
        // of this list has no menu, and looking it up by name throws KeyNotFoundException.
        AddMenu(Victim.VictimType.Jock.ToString(),               new VictimInfoMenu(this, Victim.VictimType.Jock));
        AddMenu(Victim.VictimType.MaleArtStudent.ToString(),     new VictimInfoMenu(this, Victim.VictimType.MaleArtStudent));
        AddMenu(Victim.VictimType.MaleNerd.ToString(),           new VictimInfoMenu(this, Victim.VictimType.MaleNerd));
        AddMenu(Victim.VictimType.FilmBuff.ToString(),           new VictimInfoMenu(this, Victim.VictimType.FilmBuff));
        AddMenu(Victim.VictimType.Stoner.ToString(),             new VictimInfoMenu(this, Victim.VictimType.Stoner));
        AddMenu(Victim.VictimType.Cheerleader.ToString(),        new VictimInfoMenu(this, Victim.VictimType.Cheerleader));
        AddMenu(Victim.VictimType.Slut.ToString(),               new VictimInfoMenu(this, Victim.VictimType.Slut));
        AddMenu(Victim.VictimType.FemaleNerd.ToString(),         new VictimInfoMenu(this, Victim.VictimType.FemaleNerd));
        AddMenu(Victim.VictimType.FemaleArtStudent.ToString(),   new VictimInfoMenu(this, Victim.VictimType.FemaleArtStudent));
        AddMenu(Victim.VictimType.Goth.ToString(),               new VictimInfoMenu(this, Victim.VictimType.Goth));
        AddMenu(Victim.VictimType.PreppyGirl.ToString(),         new VictimInfoMenu(this, Victim.VictimType.PreppyGirl));
    }

	/// <summary>
	/// Read by the menus' button handlers.
	/// </summary>
	public MenuStateManager MenuStateManager
	{
		get { return menuManager; }
	}

}
