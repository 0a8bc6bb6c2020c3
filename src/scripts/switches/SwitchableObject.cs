using UnityEngine;

// Something a Switch turns on and off: a lamp, a motion sensor, the power line, a door lock.
public class SwitchableObject : MonoBehaviour
{
    protected bool isOn;

    public bool IsOn
    {
        get { return isOn; }
    }

    public bool IsOff
    {
        get { return !isOn; }
    }

    public virtual void SwitchOn(GameObject switchOperator)
    {
        isOn = true;
    }

    public virtual void SwitchOff(GameObject switchOperator)
    {
        isOn = false;
    }
}
