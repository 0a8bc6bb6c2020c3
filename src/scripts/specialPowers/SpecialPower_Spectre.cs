/*
 * A special power that plays a looping creepy sound on GhostFace and registers a sound source that
 * lasts timeSkillIsActiveFor, which Sound then broadcasts to its listeners. Deactivate stops the
 * sound; the power is unavailable while playing dead.
 */
using UnityEngine;

public class SpecialPower_Spectre : SpecialPowerWidget
{     
    SoundFile      spectreSound;
    
    float          rangeOfSound = 5.0f;
    
    public SpecialPower_Spectre() : base ("icon_Sound")
    {
        spectreSound = new SoundFile("Audio/ghostface_creepy_02", ghostFace.gameObject, true);
		SetPosition(new Vector2(25 + texture.width + 5, Screen.height - (texture.height + 25 + 5)));
    }
    
    public override void Activate()
    {
        spectreSound.Play();
        
        // The source only gets the emitter and duration; range and isScary are not passed on.
        Sound.AddSoundSource(ghostFace.gameObject, timeSkillIsActiveFor, rangeOfSound, true);

        GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillSpectre);
    }
    
    public override void OnUpdate()
    {
    }
    
    public override void Deactivate()
    {       
        spectreSound.Stop();
    }
    
    public override bool CanBeActivated()
    {
        return !ghostFace.IsZombie;
    }
    
    public override bool IsEnabled()
    {
        return true;
    }
}
