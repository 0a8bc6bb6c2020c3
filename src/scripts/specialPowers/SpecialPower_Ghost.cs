/*
 * A special power that turns GhostFace into a see-through ghost. Activation hides him from
 * victims, turns off their collisions with him, lowers the score multiplier, and frightens every
 * victim who sees the change: fear +1, then they flee. While active, OnUpdate adds one fear point
 * to each victim within ghostPresenceRadius who has line of sight to him. victimsScared keeps any
 * victim from being scared twice in one activation. Deactivation is manual: it restores his look,
 * visibility and collisions, and counts progress toward an achievement if a victim can see him
 * reappear.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPower_Ghost : SpecialPowerWidget
{
    /// <summary>
    /// Points to the most recently built instance.
    /// </summary>
    public static SpecialPower_Ghost Instance;
    public float        ghostAlpha   = 0.5f;

    List<Victim>        victimsScared = new List<Victim>();

    /// <summary>
    /// Captured once in the constructor; the scare checks use only these victims, while the checks
    /// at deactivation and activation search the scene again.
    /// </summary>
    Object[] victims;

    SoundFile ghostSound;

    /// <summary>
    /// Compared in squared form: with 1.0, a victim must be less than one unit away.
    /// </summary>
    public float        ghostPresenceRadius = 1.0f;
    
    public SpecialPower_Ghost() : base ("icon_Ghost")
    {
        Instance = this;

        // Bottom-left slot: 25 from the left edge, icon height plus 30 above the bottom.
        SetPosition(new Vector2(25, Constants.ScreenHeight - (texture.height + 25 + 5 )));
        
        ghostSound = new SoundFile("Audio/ghost_sound_07",ghostFace.gameObject, false);

        victims = Object.FindObjectsOfType(typeof(Victim));
		
		deactivationMethod = DeactivationMethod.manual;
		refreshTime = 0;

		// Starts GhostFace with the normal shader, fully opaque.
		Renderer[] renderers = GameObject.Find("GhostFace").GetComponentsInChildren<Renderer>();
        foreach(var renderer in renderers)
        {
            renderer.material.shader = Shader.Find("Character/Normal");
            renderer.material.color = new Color(1, 1, 1, 1);
        }
    }
    
    public override void Activate ()
    {

        ghostSound.Play();
        Victim.SetIsCollisionWithGhostFaceEnabled(false);

        // Cleared so each activation can scare each victim once more.
        victimsScared.Clear ();

		// Runs before Invisible is set, so the vision checks happen while he is still marked
		// visible.
		AddFearPointsToAnyVictimLookingAtGFWhileHeChangesToGhost();

       ghostFace.GetComponent<Visibility>().Invisible = true;

		Renderer[] renderers = GameObject.Find("GhostFace").GetComponentsInChildren<Renderer>();
		foreach(var renderer in renderers)
		{
			renderer.material.shader = Shader.Find("Character/Transparent");

			// Alpha comes from ghostAlpha; 0.5 by default.
			renderer.material.color = new Color(1, 1, 1, ghostAlpha);
		}

        GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillGhost);
        
        ((Score)Object.FindObjectOfType(typeof(Score))).DecrementScoreMultiplier();
    }
    
	private void AddFearPointsToAnyVictimLookingAtGFWhileHeChangesToGhost()
	{
		foreach (Victim victim in victims)
			if (victim.GetVision().CanSeeGhostFace())
		{
			victim.GetFear().Increase(1);
			victim.GetStateMachine().ChangeToState_Flee();
			victimsScared.Add(victim);
		}
	}
	
	public override void OnUpdate ()
    {
        TestToSeeIfAnyVictimsCanFeelGhostFacesPresenceAndScareAccordingly();
    }
	
	/// <summary>
	/// Victims already in victimsScared are skipped, so this adds at most one fear point per victim
	/// per activation.
	/// </summary>
	private void TestToSeeIfAnyVictimsCanFeelGhostFacesPresenceAndScareAccordingly()
	{
		foreach (Victim victim in victims)
		{
			if (!victimsScared.Contains(victim))
			{
				float distance = (ghostFace.transform.position - victim.transform.position).sqrMagnitude;
				
				if (distance < ghostPresenceRadius * ghostPresenceRadius
				    && victim.GetVision().HasLOSToGhostFace())
				{
					victim.GetFear().Increase(1);
					victimsScared.Add(victim);
				}
			}
		}
	}

    public override void Deactivate ()
    {
        ghostSound.Stop();

		Renderer[] renderers = GameObject.Find("GhostFace").GetComponentsInChildren<Renderer>();
        foreach(var renderer in renderers)
        {
            renderer.material.shader = Shader.Find("Character/Normal");
            renderer.material.color = new Color(1, 1, 1, 1);
        }
		
		ghostFace.GetComponent<Visibility>().Invisible = false;

		Victim.SetIsCollisionWithGhostFaceEnabled(true);
  

        // Checked after visibility is restored, so the test sees GhostFace as he reappears.
        if (CanAnyVictimsSeeGhostFace())
        {
            Statistics.Instance.IncreaseCountProgress("nowhere_count", 1, 30, Achievements.appear_infront_victims);
        }

    }

	private bool CanAnyVictimsSeeGhostFace()
	{
		Object[] victims = Object.FindObjectsOfType(typeof(Victim));

		foreach (Victim victim in victims)
		{
			if (victim.GetVision().IsGhostFaceInFOV() && victim.GetVision().HasLOSToGhostFace())
			{
				return true;
			}
		}
		
		return false;
	}
	
    public override bool CanBeActivated()
    {
		Object[] victims = Object.FindObjectsOfType(typeof(Victim));

		foreach (Victim victim in victims)
		{
			// Any living victim in GhostFace's room blocks the power; dead victims are ignored.
			if (!victim.GetFear().IsDead() && victim.GetCurrentRoom() == ghostFace.GetCurrentRoom())
			{
				return false;
			}
		}
        
        // Also blocked while playing dead.
        return !ghostFace.IsZombie;
    }
    
    public override bool IsEnabled()
    {
        return true;
    }
    
    public void OnDrawGizmos()
    {
        if(IsActive())
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireSphere(ghostFace.transform.position, ghostPresenceRadius);
        }
    }
}
