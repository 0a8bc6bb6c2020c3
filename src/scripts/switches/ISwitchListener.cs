/// <summary>
/// Notified with the Switch whose state changed, passed as theSwitch.
/// </summary>
public interface ISwitchListener
{
    void OnSwitchStateChange(Switch theSwitch);
}
