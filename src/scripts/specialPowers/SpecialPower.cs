// The special powers of the HUD, one per SpecialPower_ class; indexes HUDMenu's skill widgets.
public enum SpecialPower
{
    Invisibility,   // SpecialPower_Ghost
    Spectre,        // SpecialPower_Spectre
    Zombie,         // SpecialPower_Zombie
    PhoneCall       // SpecialPower_PhoneCall
}
