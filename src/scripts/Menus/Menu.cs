/*
 * Holds an ordered list of widgets and passes update, draw and hide calls on to them. Enter and
 * Exit only set flags. The next Update runs every widget's Enter or Exit before updating, so a
 * transition starts one update after it is asked for. Visible and Animating are true when any
 * widget reports so, which lets a manager wait for exit animations to finish.
 */
using System.Collections.Generic;

public class Menu
{
    protected List<Widget> widgets;
    protected MenuManager manager;

    public Menu(MenuManager manager)
	{
		widgets = new List<Widget>(10);
        this.manager = manager;
    }
	
	public bool mustEnter
	{
		get;
		set;
	}
	
	public bool mustExit
	{
		get;
		set;
	}

    public List<Widget> GetWidgetList()
    {
        return widgets;
    }

    protected void AddWidget(Widget w)
    {
        widgets.Add(w);
    }

    protected void InsertWidget(int index, Widget w)
    {
        widgets.Insert(index, w);
    }

    protected void RemoveWidget(Widget w)
    {
        widgets.Remove(w);
    }

    public virtual void Update (float deltaTime)
    {
        if(mustEnter)
        {
            foreach(Widget w in widgets)
            {
                w.Enter();
            }

            mustEnter = false;
        }

        if(mustExit)
        {
            foreach(Widget w in widgets)
            {
                w.Exit();
            }

            mustExit = false;
        }

        // Widgets are updated from last to first, while Draw walks them from first to last.
        for(int i = widgets.Count - 1; i >= 0; --i) widgets[i].Update(deltaTime);
    }

    public virtual void Draw()
    {
        foreach (Widget w in widgets)
        {
            w.Draw();
        }
    }

    public virtual void Enter()
    {
        // Widgets are hidden right away, but their Enter calls wait for the next Update because
        // mustEnter is set.
        Hide();
        mustEnter = true;
    }

    public virtual void Exit()
    {
        mustExit = true;
    }

    public void Hide()
    {
	    foreach (Widget w in widgets)
        {
            w.Hide();
        }
    }

    public bool Visible
    {
        get
        {
            bool visible = false;
            foreach (Widget w in widgets)
            {
                visible |= w.Visible;
            }

            return visible;
        }
    }

    public bool Animating
    {
        get
        {
            bool animating = false;
            foreach (Widget w in widgets)
            {
                animating |= w.Animating;
            }

            return animating;
        }
    }
}
