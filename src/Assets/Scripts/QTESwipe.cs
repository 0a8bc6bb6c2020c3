/*
 * Models one swipe prompt: a dotted-line texture whose path comes from one of three fixed tables
 * of normalized points, mirrored by flip type, together with the swipe direction in degrees the
 * player must match. Construction loads textures, builds the curve and angle, then places the
 * gesture either centred on screen or starting where a parent prompt ends. Each frame Update adds
 * time and, once a touch has begun, checks the released swipe's angle against the curve angle.
 * Draw shows the fading dotted line and knife, or the blood smear once done. The curve keys also
 * give the start and end points used for chaining and for the tutorial hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class QTESwipe {
	
	public enum QTEFlipType {
	    None,
	    HorizontalFlip,
	    VerticalFlip,
	    HorizontalVerticalFlip
	};
	
	private Texture2D gesture;
	private Texture2D blood;
	private Texture2D knife;
	
	private Vector2 gesturePos;
	private Vector2 bloodPos;
	private Vector2 knifePos;
	
	private SoundFile slashSound;
	
	private AnimationCurve curvePath;
	private float curveLength;
	private float curveAngle;
	
	List<Vector2> userCurve;
	private float userCurveLength;
		
	private bool gestureDone;
	
	private float elapsedTime;
	private float maxTime;
	private bool knifeGrabbed;
	
	private float drawAlpha;
	
	private bool linked;
	
	private bool verticalQTE;
	
	private QTEFlipType typeOfFlip;
	
	private float faultTollerance;
	
	private bool swipeStarted;
	
	/// <summary>
	/// Chained prompt. typeOfFlip must be set before SetupCurve reads it, and textures must be
	/// loaded before curve offsets are measured in pixels. The new gesture is placed so its own
	/// start point sits on the parent's end point.
	/// </summary>
	public QTESwipe(QTESwipe parent, int number, float maxTime, QTEFlipType flip)
	{
		typeOfFlip = flip;
		LoadTextures(number);
		SetupCurve(number);
		
		Vector2 start = parent.EndPosition();
		
		linked = true;
		
		Initialize(start, maxTime, flip);
	}
	
	/// <summary>
	/// Standalone prompt. StartPointOffset is added here and subtracted again in Initialize, so the
	/// texture's top-left lands at the screen-centred position plus offset. For example, a 400-wide
	/// texture with ScreenWidth 1280 and offset x -150 gives gesturePos.x 290.
	/// </summary>
	public QTESwipe(Vector2 offset, int number, float maxTime, QTEFlipType flip)
	{
		typeOfFlip = flip;
		LoadTextures(number);
		SetupCurve(number);
		
		Vector2 start = offset + StartPointOffset();
		start.x += (Constants.ScreenWidth - gesture.width) / 2.0f;
		start.y += (Constants.ScreenHeight - gesture.height) / 2.0f;
		
		Initialize(start, maxTime, flip);
	}
	
	public bool GestureDone
	{
		get { return gestureDone; }
	}
	
	public bool GestureFailed
	{
		get { return elapsedTime > maxTime; }
	}
	
	public float DrawAlpha
	{
		get { return drawAlpha; }
	}
	
	public bool Linked
	{
		get { return linked; }
	}
	
	private Vector2 StartPointOffset()
	{
		return StartPointOffset(false);
	}
	
	/// <summary>
	/// Chooses which curve key is the gesture's start. Keys are kept sorted by time, so after a
	/// horizontal mirror the original first point becomes the last key. A vertical curve is not
	/// mirrored on VerticalFlip, so its start also becomes the last key. flipCurve takes the
	/// opposite end, which gives the end point. Vertical curves store screen y as key time, so the
	/// axes are swapped when scaling to pixels.
	/// </summary>
	private Vector2 StartPointOffset(bool flipCurve)
	{
		Vector2 offset;
		int index = 0;
		
		switch(typeOfFlip)
		{
		case QTEFlipType.VerticalFlip:
			if(verticalQTE)
			{
				index = curvePath.length - 1;
			}
			break;
		case QTEFlipType.HorizontalFlip:
		case QTEFlipType.HorizontalVerticalFlip:
			index = curvePath.length - 1;
			break;
		}
		
		if(flipCurve)
		{
			index = (curvePath.length - 1) - index;
		}
		
		if(verticalQTE)
		{
			offset.x = curvePath[index].value * gesture.width;
			offset.y = curvePath[index].time * gesture.height;
		}
		else
		{
			offset.x = curvePath[index].time * gesture.width;
			offset.y = curvePath[index].value * gesture.height;
		}
		
		return offset;
	}
	
	private Vector2 EndPointOffset()
	{
		return StartPointOffset(true);
	}
	
	/// <summary>
	/// Must follow LoadTextures and SetupCurve, because it measures the curve offset in texture
	/// pixels. userCurve is created before ResetKnife, which clears it.
	/// </summary>
	private void Initialize(Vector2 startPosition, float maxTime, QTEFlipType flip)
	{
		typeOfFlip = flip;
		
		Vector2 offset = StartPointOffset();
		gesturePos = startPosition - offset;
		bloodPos = gesturePos;
		// Centres the smear over the gesture using integer halves. For example, a 400×200 gesture
		// with a 300×150 smear shifts it by (50, 25).
		bloodPos += new Vector2((gesture.width - blood.width) / 2, (gesture.height - blood.height) / 2);
		
		userCurve = new List<Vector2>();
		userCurveLength = 0.0f;
		
		ResetKnife();
		knifeGrabbed = false;
		
		gestureDone = false;
		
		elapsedTime = 0.0f;
		this.maxTime = maxTime;
		
		drawAlpha = 1.0f;
		
		faultTollerance = GameStateManager.Instance.QteTollerance;
		
		swipeStarted = false;
		
		slashSound = new SoundFile("Audio/Knife_slash_ sound_03", null, false);
	}
	
	private void LoadTextures(int number)
	{
		knife = ResourcesManager.Instance.GetTexture("QTE/Knife");
		blood = ResourcesManager.Instance.GetTexture("QTE/BloodSmear" + number);
		gesture = ResourcesManager.Instance.GetTexture("QTE/DottedLine" + number);
	}
	
	/// <summary>
	/// Builds curvePath with each point's x as key time and y as value, in 0–1 texture space. It
	/// also sets curveAngle, the required swipe direction: 0 for table 1, 270 for table 2 and 45
	/// for table 3.
	/// </summary>
	private void SetupCurve(int number)
	{
		verticalQTE = false;
		
		Vector2[] path = null;
		switch(number)
		{
		case 1:
			path = new Vector2[]
			{
			    new Vector2( 0.043f, 0.618f ),
				new Vector2( 0.082f, 0.565f ),
				new Vector2( 0.122f, 0.513f ),
				new Vector2( 0.162f, 0.471f ),
				new Vector2( 0.203f, 0.435f ),
				new Vector2( 0.246f, 0.408f ),
				new Vector2( 0.287f, 0.387f ),
				new Vector2( 0.328f, 0.366f ),
				new Vector2( 0.371f, 0.351f ),
				new Vector2( 0.413f, 0.349f ),
				new Vector2( 0.456f, 0.335f ),
				new Vector2( 0.497f, 0.34f ),
				new Vector2( 0.54f, 0.351f ),
				new Vector2( 0.582f, 0.361f ),
				new Vector2( 0.625f, 0.377f ),
				new Vector2( 0.668f, 0.393f ),
				new Vector2( 0.709f, 0.419f ),
				new Vector2( 0.751f, 0.44f ),
				new Vector2( 0.793f, 0.471f ),
				new Vector2( 0.834f, 0.508f ),
				new Vector2( 0.874f, 0.55f ),
				new Vector2( 0.915f, 0.597f ),
				new Vector2( 0.951f, 0.67f ),
			};
			
			curveAngle = 0.0f;
			break;
		case 2:
			verticalQTE = true;
			path = new Vector2[]
			{
				new Vector2( 0.205f, 0.455f ), 
				new Vector2( 0.265f, 0.455f ), 
				new Vector2( 0.319f, 0.455f ), 
				new Vector2( 0.376f, 0.455f ), 
				new Vector2( 0.430f, 0.455f ), 
				new Vector2( 0.485f, 0.455f ), 
				new Vector2( 0.539f, 0.455f ), 
				new Vector2( 0.594f, 0.455f ), 
				new Vector2( 0.649f, 0.455f ), 
				new Vector2( 0.704f, 0.455f ), 
				new Vector2( 0.758f, 0.455f ), 
				new Vector2( 0.813f, 0.455f )
			};
			curveAngle = 270.0f;
			break;
		case 3:	
			path = new Vector2[]
			{
				new Vector2( 0.042f, 0.96f ),
				new Vector2( 0.097f, 0.903f ),
				new Vector2( 0.155f, 0.847f ),
				new Vector2( 0.215f, 0.793f ),
				new Vector2( 0.272f, 0.740f ),
				new Vector2( 0.332f, 0.683f ),
				new Vector2( 0.389f, 0.627f ),
				new Vector2( 0.447f, 0.577f ),
				new Vector2( 0.507f, 0.520f ),
				new Vector2( 0.562f, 0.463f ),
				new Vector2( 0.622f, 0.410f ),
				new Vector2( 0.681f, 0.357f ),
				new Vector2( 0.739f, 0.297f ),
				new Vector2( 0.796f, 0.243f ),
				new Vector2( 0.854f, 0.187f ),
				new Vector2( 0.914f, 0.130f ),
				new Vector2( 0.976f, 0.070f )
			};
			curveAngle = 45.0f;
			break;
		}
			
		// Mirroring y turns an angle a into 360 - a, and mirroring x turns it into 180 - a. Table
		// 3 with HorizontalVerticalFlip goes 45 → 315 → -135, and the wrap below makes that 225.
		if (!verticalQTE){
			if (typeOfFlip == QTEFlipType.VerticalFlip || typeOfFlip == QTEFlipType.HorizontalVerticalFlip)
			{
				for(int i = 0;i < path.Length; ++i)
				{
					path[i].y = 1.0f - path[i].y;
				}
				curveAngle = 360.0f - curveAngle;
			}
			
			if (typeOfFlip == QTEFlipType.HorizontalFlip || typeOfFlip == QTEFlipType.HorizontalVerticalFlip)
			{
				for(int i = 0;i < path.Length; ++i)
				{
					path[i].x = 1.0f - path[i].x;
				}
				curveAngle = 180.0f - curveAngle;
			}
		}
		else
		{
			// Table 2 keeps its points, since its key time runs along screen y; only the angle
			// mirrors (270 → 90). StartPointOffset and Draw handle the rest.
			if (typeOfFlip == QTEFlipType.VerticalFlip || typeOfFlip == QTEFlipType.HorizontalVerticalFlip)
			{
				curveAngle = 360.0f - curveAngle;
			}
		}
		
		if (curveAngle < 0.0f)
		{
			curveAngle += 360.0f;
		}
		
		curveLength = 0.0f;
		curvePath = new AnimationCurve();
		for(int i = 0; i < path.Length; ++i)
		{
			if(i > 0)
			{
				Vector2 v1 = path[i];
				Vector2 v2 = path[i - 1];
				curveLength += (v1 - v2).magnitude;
			}
			
			curvePath.AddKey(new Keyframe(path[i].x, path[i].y));
		}
	}
	
	/// <summary>
	/// Arms on a first touch, then on each release converts the swipe vector to an angle in 0–360
	/// degrees. A release that is too short or off-angle leaves the prompt armed for another try.
	/// </summary>
	public void Update(float delta)
	{
		elapsedTime += delta;
		
		if(!gestureDone)
		{
			if (swipeStarted==false)
			{
				if (InputManager.isFirstTouch())
				{
					swipeStarted=true;
				}
				
			}
			else
			{
				if (InputManager.IsTouchHeldReleased())
				{
					Vector2 vs = InputManager.getSwipeVector();
					float swipeAngle = Mathf.Atan2(vs.y, vs.x) * Mathf.Rad2Deg;
					if (swipeAngle < 0.0f)
					{
						swipeAngle += 360.0f;
					}
					
					//swipeAngle test
					float minSwipeLength = Screen.height / 20;
					// Compares squared lengths. A Screen.height of 800 gives a 40-pixel minimum
					// through integer division.
					if (vs.sqrMagnitude > minSwipeLength*minSwipeLength)
					{
						// Adding 360 to both sides leaves their difference unchanged. The test
						// accepts swipes within 30 degrees either way, and the >330 branch covers
						// wrap-around: curve 0 and swipe 350 differ by 350 and pass.
						float start = curveAngle + 360f;
						swipeAngle = swipeAngle + 360f;
						
						//angle tollerance
						if(Mathf.Abs(start - swipeAngle) < 30.0f || Mathf.Abs(start - swipeAngle) > 330.0f)
						{
							gestureDone = true;
							// Resetting the timer keeps GestureFailed from reporting a timeout
							// after success.
							elapsedTime = 0.0f;
							slashSound.Play();
						}
					}
				}
			}
		}
		
		// Lerp clamps, so alpha falls from 1 to 0 over maxTime and then stays at 0. With an
		// infinite maxTime the ratio is 0 and alpha stays at 1.
		drawAlpha = Mathf.Lerp(1.0f, 0.0f, elapsedTime / maxTime);
	}
	
	public Vector2 StartPosition()
	{
		return gesturePos + StartPointOffset();
	}
	
	public Vector2 EndPosition()
	{
		return gesturePos + EndPointOffset();
	}
	
	public void Move(Vector2 offset)
	{
		gesturePos += offset;
		bloodPos += offset;
		
		ResetKnife();
	}
	
	/// <summary>
	/// Centres the knife on the start point and discards any traced input.
	/// </summary>
	private void ResetKnife()
	{
		knifePos = StartPosition();
		knifePos.x -= knife.width / 2;
		knifePos.y -= knife.height / 2;
		
		userCurve.Clear();
		userCurveLength = 0.0f;
	}
	
	/// <summary>
	/// alphaOffset dims this prompt below its own fade, clamped at 0. The knife is drawn only on
	/// the active prompt.
	/// </summary>
	public void Draw(float alphaOffset, bool active)
	{
		float alpha = 0.0f;
		alpha = drawAlpha - alphaOffset;
		if(alpha < 0.0f) alpha = 0.0f;
		
		if(gestureDone)
		{
			switch(typeOfFlip)
			{
			// A negative width or height, with the rect origin moved by that size, mirrors the
			// texture in place to match the mirrored curve.
			case QTEFlipType.HorizontalFlip:
				GUI.DrawTexture(new Rect(bloodPos.x + blood.width, bloodPos.y, -blood.width, blood.height), blood);
				break;
			case QTEFlipType.VerticalFlip:
				GUI.DrawTexture(new Rect(bloodPos.x, bloodPos.y + blood.height, blood.width, -blood.height), blood);
				break;
			case QTEFlipType.HorizontalVerticalFlip:
				GUI.DrawTexture(new Rect(bloodPos.x + blood.width, bloodPos.y + blood.height, -blood.width, -blood.height), blood);
				break;
			default:
				GUI.DrawTexture(new Rect(bloodPos.x, bloodPos.y, blood.width, blood.height), blood);
				break;
			}
		}
		else
		{
			Color gui = Color.white;
			gui.a = alpha;
			GUI.color = gui;
			
			switch(typeOfFlip)
			{
			case QTEFlipType.HorizontalFlip:
				GUI.DrawTexture(new Rect(gesturePos.x + gesture.width, gesturePos.y, -gesture.width, gesture.height), gesture);
				break;
			case QTEFlipType.VerticalFlip:
				GUI.DrawTexture(new Rect(gesturePos.x, gesturePos.y + gesture.height, gesture.width, -gesture.height), gesture);
				break;
			case QTEFlipType.HorizontalVerticalFlip:
				GUI.DrawTexture(new Rect(gesturePos.x + gesture.width, gesturePos.y + gesture.height, -gesture.width, -gesture.height), gesture);
				break;
			default:
				GUI.DrawTexture(new Rect(gesturePos.x, gesturePos.y, gesture.width, gesture.height), gesture);
				break;
			}
			GUI.color = Color.white;
			
			//draw knife
			if(active)
			{
				GUI.DrawTexture(new Rect(knifePos.x, knifePos.y, knife.width, knife.height), knife);
			}
		}
	}
	
	/// <summary>
	/// Takes a 0–1 key time. For horizontal and diagonal curves the result is a fraction of texture
	/// height.
	/// </summary>
	public float GetCurveY(float percentage)
	{
		return curvePath.Evaluate(percentage);
	}
	
	public float GetGestureHeight()
	{
		return gesture.height;
	}
}
