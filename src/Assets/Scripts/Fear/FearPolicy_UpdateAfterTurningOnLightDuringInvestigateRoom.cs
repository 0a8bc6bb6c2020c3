/*
 * Fear policy whose Apply leaves the victim's fear unchanged.
 */
using UnityEngine;

public class FearPolicy_UpdateAfterTurningOnLightDuringInvestigateRoom : IFearPointPolicy
{
    public FearPolicy_UpdateAfterTurningOnLightDuringInvestigateRoom()
    {
    }

    public void Apply (Victim victim)
    {
    }
}
