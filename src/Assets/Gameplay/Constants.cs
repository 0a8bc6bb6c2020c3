/*
 * Holds game-wide tuning values and lookup tables: timings, fonts, screen size, per-level scores,
 * victims and minimap placement, kill styles and quick-time swipe patterns. It also declares
 * KillStyleInfo, which looks entries up in the kill-style table. Apart from the const MaxLevels,
 * every field is mutable public static, so a change made anywhere at runtime is seen by every
 * reader. Static fields initialise in declaration order the first time Constants is used, which is
 * also when the fonts load.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Constants{
	/// <summary>
	/// LevelScores, LevelVictims and both minimap arrays each hold six entries to match this. Being
	/// const, the value is copied at compile time into the code that uses it.
	/// </summary>
	public const int MaxLevels = 6;
	
	// Splash
	public static float SplashFadeTime = .25f;
	public static float SplashFullShownTime = .75f;

	// Application signature valid ?
	public static bool ValidApplication = true;
	//Menu is closed/Opened
	public static float MenuAnimationTime = 0.3f; 
	// Menu fonts
	public static Font font 			= (Font)Resources.Load("Menu/font");
	/// <summary>
	/// Resources.Load returns null for a missing asset, leaving the field null. An asset of another
	/// type would make the cast throw, and because this runs in the static initialiser, the first
	/// use of Constants would then fail with a TypeInitializationException.
	/// </summary>
	public static Font MainMenuFont 	= (Font)Resources.Load("Menu/PT_Sans");
	public static Font ScoreEventFont	= (Font)Resources.Load("Menu/PT_SansScore");
	public static Font HudFont1			= (Font)Resources.Load("Menu/HUD/HudFontSize1");
	public static Font HudFont2			= (Font)Resources.Load("Menu/HUD/HudFontSize2");

	public static int HudHeight = 50;
	public static int GoToLevelSelect = -1;

	// iPhone rect
	public static float ScreenWidth = 960f;
	public static float ScreenHeight = 640f;
	
	// Ingame
	public static float RatingTimeout 					   = 5f;
	/// <summary>
	/// These copy the font fields above, which works only because those fields are declared
	/// earlier; placed before them, these would copy null. They hold the loaded font object, so
	/// reassigning ScoreEventFont later does not change them.
	/// </summary>
	public static Font LvlVicMenuFont 		 = ScoreEventFont;
	public static Font LvlVicMenuFontBold 	 = HudFont1;
	public static float GunFireLightTimeOn 	 = 0.05f;		// 1 * 1/20
	public static float GhostFaceFearRingFlashFrequentie     = 0.25f;
	public static float GhostFaceFreezePenaltyWhenQTEMiss    = 2f;
	
	public static float TimeBonusValue = 30f; //seconds
	
	/// <summary>
	/// Pairs a victim count with the victim types for one level. In LevelVictims every count equals
	/// its list length, though nothing here checks that.
	/// </summary>
	public class LevelVictim{
		public int victimAmount;
		public List<Victim.VictimType> victimList;
	
		/// <summary>
		/// Stores the list reference as given, so later edits to that list show through this
		/// object.
		/// </summary>
		public LevelVictim(int amount, List<Victim.VictimType> list){
			victimAmount = amount;
			victimList = list;
		}
	}
	
	// Music
	public static float generalMusicVolume = 1.0f;
	public static float generalFXVolume = 1.0f;

	// Minimap
	public static float[] MiniMapScale = {15f, 16.25f, 12.95f, 13.4f, 9.9f, 14f};
	/// <summary>
	/// Both minimap tables are zero-based with six slots each, whereas LevelScores is keyed from 1
	/// to 6.
	/// </summary>
	public static Vector2[] MiniMapOffset = { new Vector2(0, 5),
											  new Vector2(0, 0),
											  new Vector2(65, 100),
											  new Vector2(-20, -40),
											  new Vector2(-109, -135),
											  new Vector2(-75, 22)}; 

	
	/// IN GAME ///
	/// LEVELSCORES ///
	
	public static Dictionary<int,LevelScore> LevelScores = new Dictionary<int,LevelScore>{
		{1, new LevelScore("692366", Achievements.highrating_highschool, true, new int[] {3000, 5000, 7000}, 90f)},
		{2, new LevelScore("692376", Achievements.highrating_fratparty, false, new int[] {6000, 8000, 10000}, 120f)},
		{3, new LevelScore("692386", Achievements.highrating_gym, false, new int[] {10000, 13000, 16000}, 150f)},
		{4, new LevelScore("692396", Achievements.highrating_mansion, false, new int[] {14000, 18000, 22000}, 180f)},
		{5, new LevelScore("709416", Achievements.highrating_theater, false, new int[] {20000, 26000, 32000}, 240f)},
		{6, new LevelScore("709426", Achievements.highrating_policestation, false, new int[] {10000, 13000, 16000}, 180f)},
	};
	
	/// <summary>
	/// Twenty-four entries with IDs 1 to 21 and then 28 to 30, so list index equals ID minus one
	/// only up to ID 21; ID 28 sits at index 21. icons is null for IDs 3, 18 to 21 and 28 to 30, so
	/// code reading icons must handle null.
	/// </summary>
	public static List<KillStyleInfo> KillStyles = new List<KillStyleInfo>(){
		new KillStyleInfo(1, 400, new List<Victim.VictimType>{Victim.VictimType.Jock, Victim.VictimType.Cheerleader}),
		new KillStyleInfo(2, 250, new List<Victim.VictimType>{Victim.VictimType.MaleNerd, Victim.VictimType.FemaleNerd}),
		new KillStyleInfo(3, 500, null),
		new KillStyleInfo(4, 200, new List<Victim.VictimType>{Victim.VictimType.FilmBuff}),
		new KillStyleInfo(5, 200, new List<Victim.VictimType>{Victim.VictimType.Slut}),
		new KillStyleInfo(6, 400, new List<Victim.VictimType>{Victim.VictimType.FemaleArtStudent, Victim.VictimType.FilmBuff}),
		new KillStyleInfo(7, 500, new List<Victim.VictimType>{Victim.VictimType.MaleArtStudent, Victim.VictimType.Goth}),
		new KillStyleInfo(8, 500, new List<Victim.VictimType>{Victim.VictimType.Slut, Victim.VictimType.MaleNerd}),
		new KillStyleInfo(9, 250, new List<Victim.VictimType>{Victim.VictimType.Stoner}),
		new KillStyleInfo(10, 200, new List<Victim.VictimType>{Victim.VictimType.Cheerleader}),
		new KillStyleInfo(11, 200, new List<Victim.VictimType>{Victim.VictimType.MaleNerd, Victim.VictimType.FemaleNerd}),
		new KillStyleInfo(12, 300, new List<Victim.VictimType>{Victim.VictimType.PreppyGirl}),
		new KillStyleInfo(13, 200, new List<Victim.VictimType>{Victim.VictimType.Jock}),
		new KillStyleInfo(14, 100, new List<Victim.VictimType>{Victim.VictimType.Cop}),
		new KillStyleInfo(15, 100, new List<Victim.VictimType>{Victim.VictimType.Cop}),
		new KillStyleInfo(16, 100, new List<Victim.VictimType>{Victim.VictimType.Cop}),
		new KillStyleInfo(17, 250, new List<Victim.VictimType>{Victim.VictimType.Cop}),
		new KillStyleInfo(18, 200, null),
		new KillStyleInfo(19, 50, null),
		new KillStyleInfo(20, 200, null),
		new KillStyleInfo(21, 100, null),
		new KillStyleInfo(28, 200, null),
		new KillStyleInfo(29, 100, null),
		new KillStyleInfo(30, 200, null)
	};
	
	/// <summary>
	/// Six entries indexed from 0, while LevelScores starts at key 1. Their victim counts run 3, 4,
	/// 5, 6, 8, 4.
	/// </summary>
	public static List<LevelVictim> LevelVictims = new List<LevelVictim>{
		new LevelVictim(3, new List<Victim.VictimType>{Victim.VictimType.Cheerleader, Victim.VictimType.Jock, Victim.VictimType.MaleNerd}),
		new LevelVictim(4, new List<Victim.VictimType>{Victim.VictimType.Jock, Victim.VictimType.Goth, Victim.VictimType.Cheerleader, Victim.VictimType.MaleArtStudent}),
		new LevelVictim(5, new List<Victim.VictimType>{Victim.VictimType.Cheerleader, Victim.VictimType.Jock, Victim.VictimType.Stoner, Victim.VictimType.FemaleArtStudent, Victim.VictimType.FilmBuff}),
		new LevelVictim(6, new List<Victim.VictimType>{Victim.VictimType.Jock, Victim.VictimType.Cheerleader, Victim.VictimType.Slut, Victim.VictimType.MaleNerd, Victim.VictimType.FemaleNerd, Victim.VictimType.PreppyGirl}),
		new LevelVictim(8, new List<Victim.VictimType>{Victim.VictimType.Slut,  Victim.VictimType.MaleNerd, Victim.VictimType.PreppyGirl, Victim.VictimType.FilmBuff, Victim.VictimType.FemaleArtStudent, Victim.VictimType.MaleArtStudent, Victim.VictimType.Goth, Victim.VictimType.Stoner}),
		new LevelVictim(4, new List<Victim.VictimType>{Victim.VictimType.FilmBuff, Victim.VictimType.FemaleArtStudent, Victim.VictimType.Goth, Victim.VictimType.Stoner})
		};
	
	/// TUTORIAL ///
	public static QTEDefinition[][] QTEDef = new QTEDefinition[][]{
		new QTEDefinition[]{//SLASH
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.Left}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.Left})
		},
		
		new QTEDefinition[]{//DASH
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Left}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Left}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Left}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Left})
		}
	};
	
	/// <summary>
	/// The outer index picks a group of swipe patterns and the inner one a variant. Here the groups
	/// are 0 slash, 1 dash, 2 double stab, 3 triple stab victim, 4 triple stab friend and 5 preppy
	/// victim, with 2, 5, 4, 4, 4 and 4 variants. QTEDef above has only slash and dash groups, with
	/// 2 and 4 variants, so a group or variant index that is valid here can be out of range there.
	/// </summary>
	public static QTEDefinition[][] QTE = new QTEDefinition[][]{
		new QTEDefinition[]{//SLASH 
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Left}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Right}),
		},
		
		new QTEDefinition[]{//DASH
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.LeftUp}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.LeftDown}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.RightUp}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.RightDown}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Up })
			
		},
		new QTEDefinition[]{//DOUBLE STAB
			new QTEDefinition(new Vector2(-190, 0), new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Down, SlashVictimQTE.QTESwipes.RightUp}),
			new QTEDefinition(new Vector2(190,0), new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.Down, SlashVictimQTE.QTESwipes.LeftUp}),
			new QTEDefinition (Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.DoubleUp }),
			new QTEDefinition (Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.DoubleUpReverse })
		},
		new QTEDefinition[]{// TRIPLE STAB VICTIM
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.LeftRight}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.RightLeft}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.TripleUp }),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.TripleUpReverse })
		},
		new QTEDefinition[]{// TRIPLE STAB FRIEND
			new QTEDefinition(new Vector2(0, 50), new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.RightDown, SlashVictimQTE.QTESwipes.Up, SlashVictimQTE.QTESwipes.LeftDown }),
			new QTEDefinition(new Vector2(0, 50), new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.LeftDown, SlashVictimQTE.QTESwipes.Up, SlashVictimQTE.QTESwipes.RightDown}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.TripleLeft}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{ SlashVictimQTE.QTESwipes.TripleRight })
		},
		
		new QTEDefinition[]{//PREPPY VICTIM
			new QTEDefinition(new Vector2(190,0), new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.Down,SlashVictimQTE.QTESwipes.LeftUp,SlashVictimQTE.QTESwipes.Down,SlashVictimQTE.QTESwipes.None,
                SlashVictimQTE.QTESwipes.Up}),
			new QTEDefinition(new Vector2(-190,0), new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.Down,SlashVictimQTE.QTESwipes.RightUp,SlashVictimQTE.QTESwipes.Down,SlashVictimQTE.QTESwipes.None,
                SlashVictimQTE.QTESwipes.Up}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.RightDown, SlashVictimQTE.QTESwipes.None, SlashVictimQTE.QTESwipes.LeftDown, SlashVictimQTE.QTESwipes.None, SlashVictimQTE.QTESwipes.Up}),
			new QTEDefinition(Vector2.zero, new SlashVictimQTE.QTESwipes[]{SlashVictimQTE.QTESwipes.LeftDown, SlashVictimQTE.QTESwipes.None, SlashVictimQTE.QTESwipes.RightDown, SlashVictimQTE.QTESwipes.None, SlashVictimQTE.QTESwipes.Up})
		}
	};
	
	/// <summary>
	/// A struct, so copies duplicate offset but share one swipes array. Changing an element through
	/// any copy changes it for all, including the tables above.
	/// </summary>
	public struct QTEDefinition{
		public SlashVictimQTE.QTESwipes[] swipes;
        public Vector2 offset;
        public QTEDefinition(Vector2 offset, SlashVictimQTE.QTESwipes[] swipes){
            this.offset = offset;
            this.swipes = swipes;
        }
    }
	
}

/// <summary>
/// One kill-style entry: a numeric ID that also builds localisation keys, a score, and a
/// victim-type list named icons that may be null.
/// </summary>
public class KillStyleInfo{
	public int ID;
	public int score;
	public List<Victim.VictimType> icons;
	
	public KillStyleInfo(int id, int score, List<Victim.VictimType> list){
		ID = id;
		this.score = score;
		icons = list;
	}
	
	/// <summary>
	/// Builds the key by appending the ID, so ID 7 looks up TEXT_KillStyle_Title7; GetDescription
	/// does the same with its own prefix.
	/// </summary>
	public string GetTitle(){
		return Localization.GetString("TEXT_KillStyle_Title" + ID.ToString());
	}
	
	public string GetDescription(){
		return Localization.GetString("TEXT_KillStyle_Description" + ID.ToString());
	}
	
	/// <summary>
	/// Takes a list position, not an ID, and clamps out-of-range values instead of throwing: -5
	/// gives index 0 (ID 1) and 100 gives index 23 (ID 30).
	/// </summary>
	public static KillStyleInfo GetKillStyle(int index){		
		return Constants.KillStyles[Mathf.Clamp(index,0, Constants.KillStyles.Count - 1)];
	}
	
	/// <summary>
	/// Searches by ID first and returns the first match; IDs in the table are unique.
	/// </summary>
	public static KillStyleInfo GetKillStyleOnId(int ID){
		foreach(KillStyleInfo style in Constants.KillStyles){
			if(style.ID == ID)
				return style;
		}
		// With no match, the ID is reused as a clamped list index, so an unknown ID still returns
		// some entry: 22 gives index 22 (ID 29) and 25 gives index 23 (ID 30).
		return Constants.KillStyles[Mathf.Clamp(ID, 0, Constants.KillStyles.Count - 1)];
	}
	
	/// <summary>
	/// Counts entries, which is 24 for the table above; IDs reach 30, so this is not the highest
	/// ID.
	/// </summary>
	public static int KillStyleAmount(){
		return Constants.KillStyles.Count;
	}
}
