/*
 * Runs the slash quick-time event. SetupQTE picks a swipe sequence from Constants.QTE by
 * multiplier, and CreateQTE turns it into QTESwipe prompts. Update feeds real-time deltas to the
 * active prompt and advances through them, while OnGUI draws a darkened screen with the prompts
 * fading by queue position. On the first run a tutorial hand replays the gesture and there is no
 * time limit. Success kills GhostFace's target and exits after a delay, while a timeout shows the
 * miss menu and resets GhostFace.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlashVictimQTE : MonoBehaviour {
	
	public enum QTESwipes {
	    None,
	    Left,
	    Right,
	    Up,
	    Down,
		RightUp,
		RightDown,
		LeftUp,
		LeftDown,
		DoubleUp,
		DoubleUpReverse,
		LeftRight,
		RightLeft,
		TripleUp,
		TripleUpReverse,
		TripleLeft,
		TripleRight
	};
	
	private Texture2D background;
	
	private float previousTime;
	
	private float maxTime = 3.0f; 
	/// <summary>
	/// Counts down on frames where the active prompt is done. After the last gesture the exit waits
	/// until it drops below zero.
	/// </summary>
	private float exitDelay = 1.0f;
	
	private float score;
	
	private List<QTESwipe> qtEvents;
	
	private int activeSwipe;
	
	private static bool isActive;
	
	private GhostFace ghostFace = null;
	
	private SoundFile startQTESound;
	
	private bool firstTime;
	
	private float totalAnimationTime = 1.5f;
	private float elapsedAnimationTime;
	private Vector2 handPosition = Vector2.zero;
	
	private Texture2D hand;
	
	public static bool IsActive()
	{
		return isActive;
	}
	
	void Start () 
	{
		ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
		background = ResourcesManager.Instance.GetTexture("QTE/Darken");
		previousTime = 0.0f;
		
		isActive = true;
		
		activeSwipe = 0;
		
		GameStateManager.Instance.Score.ClearAllEvents();
		
		startQTESound = new SoundFile("Audio/Qte_sfx_02", null, false);
	}
	
	/// <summary>
	/// A None entry ends a chain and resets the offset. A single direction adds one prompt: at
	/// offset after a break, otherwise starting at the previous prompt's end. Multi-prompt entries
	/// add two or three unchained prompts at fixed offsets and leave chain unchanged.
	/// </summary>
	private void CreateQTE(QTESwipes[] swipes, Vector2 offset)
	{
		bool chain = false;
		
		// The first run gets an infinite limit, so GestureFailed never fires and prompts never
		// fade.
		if(!firstTime)
			maxTime = GameStateManager.Instance.QteTimeout;
		else
			maxTime = float.PositiveInfinity;
		
		qtEvents = new List<QTESwipe>();
		foreach(var s in swipes)
		{
			if(s == QTESwipes.None)
			{
				chain = false;
				offset = Vector2.zero;
			}
			else
			{
				QTESwipe.QTEFlipType type = QTESwipe.QTEFlipType.None;
				int number = 1;
				// Table 1 gives angle 0, or 180 flipped. Table 2 gives 270, or 90 flipped. Table 3
				// gives 45, or 315, 135 and 225 with the flips.
				switch(s)
				{
				case QTESwipes.Up:
					number = 2;
					type = QTESwipe.QTEFlipType.VerticalFlip;
					break;
				case QTESwipes.Down:
					number = 2;
					type = QTESwipe.QTEFlipType.None;
					break;
				case QTESwipes.Left:
					number = 1;
					type = QTESwipe.QTEFlipType.HorizontalFlip;
					break;
				case QTESwipes.Right:
					number = 1;
					type = QTESwipe.QTEFlipType.None;
					break;
				case QTESwipes.RightUp:
					number = 3;
					type = QTESwipe.QTEFlipType.None;
					break;
				case QTESwipes.RightDown:
					number = 3;
					type = QTESwipe.QTEFlipType.VerticalFlip;
					break;
				case QTESwipes.LeftUp:
					number = 3;
					type = QTESwipe.QTEFlipType.HorizontalFlip;
					break;
				case QTESwipes.LeftDown:
					number = 3;
					type = QTESwipe.QTEFlipType.HorizontalVerticalFlip;
					break;
				case QTESwipes.DoubleUp:
					qtEvents.Add(new QTESwipe(new Vector2(-150.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					qtEvents.Add(new QTESwipe(new Vector2(150.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					continue;
				case QTESwipes.DoubleUpReverse:
					qtEvents.Add(new QTESwipe(new Vector2(150.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					qtEvents.Add(new QTESwipe(new Vector2(-150.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					continue;
				case QTESwipes.LeftRight:
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 125.0f), 1, maxTime, QTESwipe.QTEFlipType.HorizontalFlip));
					
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, -125.0f), 1, maxTime, QTESwipe.QTEFlipType.None));
					continue;
				case QTESwipes.RightLeft:
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 125.0f), 1, maxTime, QTESwipe.QTEFlipType.None));
					
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, -125.0f), 1, maxTime, QTESwipe.QTEFlipType.HorizontalFlip));
					continue;
				case QTESwipes.TripleUp:
					qtEvents.Add(new QTESwipe(new Vector2(-250.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					
					qtEvents.Add(new QTESwipe(new Vector2(250.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					continue;
				case QTESwipes.TripleUpReverse:
					qtEvents.Add(new QTESwipe(new Vector2(250.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					
					qtEvents.Add(new QTESwipe(new Vector2(-250.0f, 0.0f), 2, maxTime, QTESwipe.QTEFlipType.VerticalFlip));
					continue;
				case QTESwipes.TripleLeft:
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 160.0f), 1, maxTime, QTESwipe.QTEFlipType.HorizontalFlip));
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 0.0f), 1, maxTime, QTESwipe.QTEFlipType.HorizontalFlip));
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, -160.0f), 1, maxTime, QTESwipe.QTEFlipType.HorizontalFlip));
					continue;
				case QTESwipes.TripleRight:
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 160.0f), 1, maxTime, QTESwipe.QTEFlipType.None));
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, 0.0f), 1, maxTime, QTESwipe.QTEFlipType.None));
					qtEvents.Add(new QTESwipe(new Vector2(0.0f, -160.0f), 1, maxTime, QTESwipe.QTEFlipType.None));
					continue;
				}
					
				if(chain)
				{
					qtEvents.Add(new QTESwipe(qtEvents[qtEvents.Count - 1], number, maxTime, type));
				}
				else
				{
					qtEvents.Add(new QTESwipe(offset, number, maxTime, type));
				}
				
				chain = true;
			}
		}
	}
	
	/// <summary>
	/// Sets up the QTE based on the multiplier calculated in the victim
	/// </summary>
	/// <param name="type">Victim type.</param>
	/// <param name="multiplier">Qte multiplier.</param>
	public void SetupQTE(Victim.VictimType type, int multiplier)
	{
		// Once the tip has been shown, multiplier becomes a zero-based row clamped to the last row
		// (for example, 5 with three rows gives row 2), and a random entry is taken. The tutorial
		// uses entry 1 of row 0. This must run before the first Update, which indexes the prompts
		// built here.
		int i = 1;
		
		if(Settings.Instance.Global.QteTipShown)
		{
			multiplier -= 1;
			if(multiplier >= Constants.QTE.Length)
			{
				multiplier = Constants.QTE.Length - 1;
			}
			
			i = Random.Range(0, Constants.QTE[multiplier].Length);
		}
		else
		{
			hand = ResourcesManager.Instance.GetTexture("QTE/hand");
			firstTime = true;
			multiplier = 0;
		}
		
		CreateQTE(Constants.QTE[multiplier][i].swipes, Constants.QTE[multiplier][i].offset);
		
		// SetupQTE can run before Start has created the sound.
		if (startQTESound == null)
		{
			startQTESound = new SoundFile("Audio/Qte_sfx_02", null, false);
		}
		startQTESound.Play();
	}
	
	void Update () 
	{
		
		// Get the elapsed time.
		if (previousTime == 0.0f)
		{
			previousTime = Time.realtimeSinceStartup;
		}
		// realtimeSinceStartup ignores Time.timeScale, and the first frame's delta is 0.
		float deltaTime = Time.realtimeSinceStartup - previousTime;
		previousTime = Time.realtimeSinceStartup;
		
		// Swipe event
		QTESwipe swipe = qtEvents[activeSwipe];
		// Because this is read before the update, the last-prompt kill and save run only on the
		// frame the final gesture completes.
		bool wasActive = swipe.GestureDone;
		swipe.Update(deltaTime);
		
		if(firstTime)
		{
			// x eases from the start to the end point. y adds the curve value times gesture height
			// to the start y less half that height. The animation loops every totalAnimationTime.
			handPosition.x = Mathf.SmoothStep(swipe.StartPosition().x, swipe.EndPosition().x, elapsedAnimationTime / totalAnimationTime);
			handPosition.y = swipe.StartPosition().y - (swipe.GetGestureHeight() / 2.0f) + (swipe.GetCurveY(elapsedAnimationTime / totalAnimationTime) * swipe.GetGestureHeight());
			
			elapsedAnimationTime+= deltaTime;
			if(elapsedAnimationTime > totalAnimationTime)
			{
				elapsedAnimationTime = 0.0f;
			}
		}
		
		if(swipe.GestureDone)
		{
			// Also ticks on the one frame each earlier prompt completes before advancing.
			exitDelay -= deltaTime;
			
			// to the next event
			if(activeSwipe < qtEvents.Count - 1)
			{
				activeSwipe++;
			}
			else
			{
				// last qte
				if(!wasActive)
				{
					firstTime = false;					
					Settings.Instance.Global.QteTipShown = true;
					Settings.Instance.Save();
					
					// kill victim.
					if(ghostFace != null)
						ghostFace.KillTargetVictim();
				}
				
				if(exitDelay < 0.0f)
				{
					GameStateManager.Instance.ContinueGame();
					isActive = false;
					Destroy(gameObject);
				}
			}
		}
		else if(swipe.GestureFailed)
		{
			//failed the qte, push the miss qte menu
			GameStateManager.Instance.ContinueGame();
			isActive = false;
			// Destroy takes effect at the end of the frame, so the menu, score and GhostFace
			// updates below still run.
			Destroy(gameObject);
			GameStateManager.Instance.ShowMissQTEMenu();
			((Score)Object.FindObjectOfType(typeof(Score))).DecrementScoreMultiplier();
			((Score)Object.FindObjectOfType(typeof(Score))).FailedQTEEvent();
			if(ghostFace != null)
			{
				ghostFace.ResetTimeSinceLastFailedKillAttempt();
				ghostFace.GetTargetVictim().SetIsGhostFaceAttemptingToKill(false);
				ghostFace.SetTargetVictim(null);
				ghostFace.ChangeState(new State_DoNothing());
			}
		}
	}
	
	void OnGUI()
	{
		// Scale
		Matrix4x4 svMat = GUI.matrix;
		
		// GUI is laid out at Constants.ScreenWidth/Height and scaled about the origin, and the
		// saved matrix is restored at the end.
		GUIUtility.ScaleAroundPivot(ResourcesManager.Instance.ScaleVector, Vector2.zero);
		GUI.depth = 0;
		
		// Darken background
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Constants.ScreenWidth, Constants.ScreenHeight), background);
		
		// Draw QTE's
		
		float drawOffset = 0.0f;
		
		// Prompts before the active one draw with offset 0. After the active prompt, the offset
		// becomes 1 minus its alpha plus 0.2, and grows by 0.2 per prompt. An active alpha of 0.8
		// gives later prompts 0.6, then 0.4.
		int pos = 0;
		foreach(QTESwipe qte in qtEvents)
		{
			bool isActive = pos == activeSwipe;
			
			qte.Draw(drawOffset, isActive);
			
			if(isActive)
			{
				drawOffset = 1.0f - qtEvents[activeSwipe].DrawAlpha;
			}
			
			if(pos >= activeSwipe)
			{
				drawOffset += 0.2f;
			}
			
			++pos;
		}
		
		// The hand texture is loaded only on the tutorial path that sets firstTime.
		if(firstTime)
		{
			//draw hand
			GUI.DrawTexture(new Rect (handPosition.x, handPosition.y, hand.width, hand.height), hand);
		}
		
		GUI.matrix = svMat;
	}
}
