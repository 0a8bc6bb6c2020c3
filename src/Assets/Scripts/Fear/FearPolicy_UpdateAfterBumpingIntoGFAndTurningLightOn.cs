/*
 * Fear policy that raises the victim's fear by one point through Increase.
 */
using UnityEngine;

public class FearPolicy_UpdateAfterBumpingIntoGFAndTurningLightOn : IFearPointPolicy
{
    public FearPolicy_UpdateAfterBumpingIntoGFAndTurningLightOn()
    {
    }

    public void Apply (Victim victim)
    {
        victim.GetFear().Increase (1);

    }
}
