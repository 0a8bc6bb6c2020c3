/*
 * Base for tappable skill buttons. A touch runs OnActivated, which starts the power or, for manual
 * powers, ends it. Update counts active time and cooldown and switches between the normal, green
 * and gray textures. Subclasses supply the effect through Activate, Deactivate and OnUpdate, and
 * the gates through CanBeActivated and IsEnabled.
 */
using UnityEngine;

public abstract class SpecialPowerWidget : SpriteWidget 
{
	protected const int EDGE_OFFSET = 25;
	protected const int BUTTON_OFFSET = 5;
    protected enum DeactivationMethod {timed, manual};
	protected DeactivationMethod deactivationMethod;

	public int timeSkillIsActiveFor = 10;
	public int refreshTime = 40;

	protected bool isActive;   
	private float timeActiveSoFar;
	private float timeSinceLastActived;

    private Texture2D normalTexture;
    private Texture2D activatedTexture;
    private Texture2D disabledTexture;

    protected GhostFace ghostFace;

	public SpecialPowerWidget(string name) : base("HUD/Skills/" + name)
	{
        normalTexture = ResourcesManager.Instance.GetTexture("HUD/Skills/" + name);
        activatedTexture = ResourcesManager.Instance.GetTexture("HUD/Skills/" + name + "_Green");
        disabledTexture = ResourcesManager.Instance.GetTexture("HUD/Skills/" + name + "_Gray");

        OnTouched += OnActivated;
        ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
        isActive = false;
        // Starting at refreshTime means the cooldown check, which needs strictly more time, passes
        // once the first Update adds any positive time.
        timeSinceLastActived = refreshTime;

        if (!IsEnabled())
        {
            texture = disabledTexture;
        }
	}

	public virtual void OnActivated(Widget sender)
	{
        GameStateManager gameStateManager = GameStateManager.Instance;

        if (gameStateManager != null && gameStateManager.CurrentState != GameStateManager.GameState.Play)
            return;

		if(IsEnabled())
		{
            // A manual power ends on a second tap. The start check below then fails because
            // EndPower has reset the cooldown to zero, so one tap never ends and restarts the
            // power.
            if (isActive && deactivationMethod == DeactivationMethod.manual)
            {
                EndPower();
            }

            if (!isActive && HasEnoughTimePassedSinceLastActivated() && CanBeActivated())
            {
                StartPower();
            }
		}
	}

	public override void Update(float deltaTime)
	{
        base.Update(deltaTime);
        if (IsEnabled())
        {
            if (isActive)
            {
                timeActiveSoFar += Time.deltaTime;

                if (deactivationMethod == DeactivationMethod.timed)
                {                    
                    // A timed power ends once its active time passes timeSkillIsActiveFor, 10
                    // seconds by default. The return skips OnUpdate and leaves the green texture
                    // until the next frame.
                    if (timeActiveSoFar > timeSkillIsActiveFor)
                    {
                        EndPower();
                        return;
                    }
                }

                OnUpdate();

                texture = activatedTexture;
            }
            else
            {
                timeSinceLastActived += Time.deltaTime;

                // The button is gray while the cooldown runs or the subclass blocks it; with
                // refreshTime 40 it turns normal after more than 40 seconds.
                if (!CanBeActivated() || !HasEnoughTimePassedSinceLastActivated())
                {
                    texture = disabledTexture;
                }
                else
                {
                    texture = normalTexture;
                }
            }
		}
	}

	public void StartPower()
	{
		isActive = true;
		timeActiveSoFar = 0.0f;
		Activate();
	}

	public void EndPower()
	{
		isActive = false;
		Deactivate();
		timeSinceLastActived = 0.0f;
	}

	private bool HasEnoughTimePassedSinceLastActivated()
	{
		return timeSinceLastActived > refreshTime;
	}

	public abstract void Activate();
	public abstract void Deactivate();
	public abstract void OnUpdate();
	public abstract bool CanBeActivated();
	public abstract bool IsEnabled();

	public bool IsActive()
	{
		return isActive;
	}
}
