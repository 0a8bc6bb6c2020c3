/*
 * Fear policy that lowers the victim's fear one step, never below its minimum.
 */
using UnityEngine;

public class FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn : IFearPointPolicy
{
    public FearPolicy_UpdateAfterNoticingLightOffAndTurningItBackOn()
    {
    }

    public void Apply (Victim victim)
    {
		victim.GetFear().Decrement();
    }
}
