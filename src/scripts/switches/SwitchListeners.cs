using System.Collections;

// Whoever wants to know when a switch is flipped: victims and GhostFace's visibility.
public static class SwitchListeners
{
    static ArrayList attachedListeners = new ArrayList();

    public static void Attach(ISwitchListener listener)
    {
        attachedListeners.Add(listener);
    }

    public static void Notify(Switch theSwitch)
    {
        foreach (ISwitchListener iSwitchListener in attachedListeners)
        {
            iSwitchListener.OnSwitchStateChange(theSwitch);
        }
    }

    public static void Clear()
    {
        attachedListeners.Clear();
    }
}
