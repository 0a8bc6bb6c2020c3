using UnityEngine;

// A motion sensor; it starts switched on, and victims who find it off want it back on.
public class MotionSensor : SwitchableObject
{
    void Awake()
    {
        isOn = true;
    }
}
