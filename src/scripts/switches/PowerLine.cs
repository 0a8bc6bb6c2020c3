using UnityEngine;

// The house's power line. Cutting it (SwitchOff) turns every lamp off, through the lamp's
// switch so that whoever sees a lamp go out notices it.
public class PowerLine : SwitchableObject
{
    void Awake()
    {
        isOn = true;
    }

    public override void SwitchOff(GameObject switchOperator)
    {
        if (!isOn)
        {
            return;
        }
        base.SwitchOff(switchOperator);

        foreach (LampState lamp in FindObjectsOfType(typeof(LampState)))
        {
            if (lamp.IsOff)
            {
                continue;
            }
            lamp.GetComponentInChildren<Switch>().ToggleOnOff(switchOperator);
        }

        GameStateManager.Instance.ShowTip(TipMenu.Tip.CutPowerLine);
    }
}
