/*
 * A play-dead power that GhostFace turns on and off himself. Activate marks him as a zombie, stops
 * him and plays the dead animation. Deactivate starts a coroutine that plays the jump-up animation
 * and clears the zombie flag only after the animation's length has passed.
 */
using UnityEngine;
using System.Collections;
//Call Activate and Deactivate - no update.
public class SpecialPower_Zombie : SpecialPowerWidget
{
    public SpecialPower_Zombie () : base ("icon_playDead") 
    {
        deactivationMethod = DeactivationMethod.manual;
        SetPosition (new Vector2 (Screen.width - (texture.width * 2 + 25 +  5), Screen.height - (texture.height + 25 + 5 )));
    }
     
    public override void Activate()
    {
        ghostFace.IsZombie = true;

        ghostFace.StopMoving();
        
        ghostFace.GetComponent<GhostFaceAnim>().PlayDead();

		GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillZombie);
    }
    
    public override void OnUpdate()
    {
    }
    
    public override void Deactivate()
    {
		// Keeps the power marked active until the jump-up finishes.
		isActive = true;
        ghostFace.StartCoroutine (JumpUpFromDead());

    }
    
    public override bool CanBeActivated()
    {
        return true;
    }
    
    public override bool IsEnabled()
    {
        return true;
    }
    
    public IEnumerator JumpUpFromDead ()
    {
        ghostFace.GetComponent<GhostFaceAnim>().JumpUpFromDead();
        
		yield return new WaitForSeconds(ghostFace.GetComponent<GhostFaceAnim>().JumpUpFromDeadTime());        
		// Cleared only after the wait, so the power stays active and GhostFace stays a zombie
		// during the getting-up animation.
		isActive = false;

		
		ghostFace.IsZombie = false;
        ghostFace.StopMoving();
    }
}
