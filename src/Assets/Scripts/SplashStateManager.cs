using UnityEngine;

public class SplashStateManager : MonoBehaviour
{
	public Texture2D[] splashTextures;
	public Texture2D screamLogo;
	
	public enum SplashState
	{ 
		SplashFadeIn,
		SplashShow,
		SplashFadeOut,
		SplashDone
	}
	private SplashState currentState;
	
	
	private float fadeTime;			// fade in/ out time
	private float visibleTime;		// visible
	private float startTime;		// performace
	private int textureIdx;
	private bool skipLastFadeOut;

	void Start()
	{
		fadeTime 			= Constants.SplashFadeTime;
		visibleTime 		= Constants.SplashFullShownTime;
		
		// Markers
		startTime 			= 0;
		textureIdx 			= 0;
		skipLastFadeOut 	= true;
		
		// Reminder 
		currentState = SplashState.SplashFadeIn;
	}

	void Update()
	{
		// A startTime of 0 means not started yet. The first OnGUI sets it, so timing begins once
		// drawing begins.
		if (startTime == 0) return;
		
		float elapsed 		= Time.realtimeSinceStartup - startTime;
		
		// CYCLE: FadeIn -> Show -> FadeOut
		switch(currentState)
		{
			case SplashState.SplashFadeIn:
				{
					if (elapsed > fadeTime)
					{
						startTime = Time.realtimeSinceStartup;
						currentState = SplashState.SplashShow;
					}
					break;
				}
			case SplashState.SplashShow:
				{
					// A tap ends the show phase early.
					if (elapsed > visibleTime || Input.GetMouseButtonUp(0))
					{
						startTime = Time.realtimeSinceStartup;
						currentState = SplashState.SplashFadeOut;
						
						// With skipLastFadeOut, the last splash leaves for the menu as soon as its
						// show phase ends.
						if (skipLastFadeOut && (textureIdx == (splashTextures.Length - 1)))
						{
							GotoMainMenu();
						}
					}
					break;
				}
			case SplashState.SplashFadeOut:
				{					
					// After the last texture the menu loads; otherwise the next texture fades in.
					// splashTextures must not be empty.
					if (elapsed > fadeTime)
					{
						// Check content: Goto main menu
						if (textureIdx == (splashTextures.Length - 1))
						{							
							// Prevent out of range error								
							textureIdx = splashTextures.Length - 1;
							
							GotoMainMenu();
						}
						else
						{

							// Reset start time as we're starting a fading cycle
							startTime = Time.realtimeSinceStartup;
							
							// Next splash
							textureIdx++;
							
							currentState = SplashState.SplashFadeIn;
						}
					}
					break;
				}
			// Done, just old ko and idle for now
			case SplashState.SplashDone:
				{
					break;
				}
			// Otherwise
			default:
				{
					Game.UnPause();
					break;
				}
		}
	}

	/// <summary>
	/// Draws the current menu.
	/// </summary>
	private void OnGUI()
	{
		// Backup starting matrix before scaling
		Matrix4x4 startmatrix = GUI.matrix;
			
		// Set matrix for GUI functions so drawing coords get scaled accordingly.
		GUIUtility.ScaleAroundPivot(ResourcesManager.Instance.ScaleVector, Vector2.zero);

		//Our own init. Otherwhise flashing.
		if (startTime == 0)
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		// Sanity check
		if (textureIdx == -1) return;
		
		// Draw splash with fading up/down the logo for the actual fade, no transition.
		Color color = Color.white;
		switch(currentState)
		{
			// Fade IN the logo
			case SplashState.SplashFadeIn:
				{				
					// Alpha rises with time and is not clamped. With fadeTime 1, 0.25 s in gives
					// 0.25.
					float alpha = (Time.realtimeSinceStartup - startTime) / fadeTime;
					
					color.a = alpha;
					break;
				}
			// Show the fully opaque logo
			case SplashState.SplashShow:
				{
					break;
				}
			// Fade the logo OUT
			case SplashState.SplashFadeOut: case SplashState.SplashDone:
				{
					// Mirror of the fade-in: alpha falls from 1 and can go below 0 before Update
					// switches state.
					float alpha = 1.0f - (Time.realtimeSinceStartup - startTime) / fadeTime;
					
					color.a = alpha;
					break;
				}
			// Catch all
			default:
				{
					Game.UnPause();
					break;
				}
		}
		
		// Set drawing color
		GUI.color = color;



			//centrer logo's op scherm.
		Vector2 cordinate = new Vector2((Constants.ScreenWidth - splashTextures[textureIdx].width) / 2f, (Constants.ScreenHeight - splashTextures[textureIdx].height) / 2f);

		// The last texture is drawn at the origin at native size with the logo centred at 2%
		// height. Others are centred; a 512-wide texture on a 1024-wide screen gets x = 256.
		if(textureIdx == splashTextures.Length - 1){

			//center logo

			GUI.DrawTexture(new Rect(0, 0,  splashTextures[textureIdx].width,  splashTextures[textureIdx].height), splashTextures[textureIdx]);
			GUI.DrawTexture(new Rect((Constants.ScreenWidth - screamLogo.width) / 2f,  Constants.ScreenHeight * 0.02f,  screamLogo.width,  screamLogo.height), screamLogo);
		}
		else{
			

			GUI.DrawTexture(new Rect(cordinate.x, cordinate.y,  splashTextures[textureIdx].width,  splashTextures[textureIdx].height), splashTextures[textureIdx]);
		}
		
		// restore drawing
		GUI.matrix = startmatrix;
	}
	
	/// <summary>
	/// Go to the main menu.
	/// </summary>
	private void GotoMainMenu()
	{
			Application.LoadLevel("menu");
	}
}
