using UnityEngine;

// A lamp (tagged "lamp"); its collider is the area it lights. A lamp that is off leaves its
// room dark: victims, GhostFace's visibility and the score read IsOn / IsOff.
public class LampState : SwitchableObject
{
    void Awake()
    {
        isOn = true;
        ShowLight();
    }

    public override void SwitchOn(GameObject switchOperator)
    {
        base.SwitchOn(switchOperator);
        ShowLight();
    }

    public override void SwitchOff(GameObject switchOperator)
    {
        base.SwitchOff(switchOperator);
        ShowLight();
    }

    private void ShowLight()
    {
        foreach (Light light in GetComponentsInChildren<Light>())
        {
            light.enabled = isOn;
        }
    }
}
