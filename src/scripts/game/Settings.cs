/*
 * Holds the game's saved options (music and effects volume, debug flags, one-time tip flags) and
 * the list of tips already shown, through one shared instance. The instance is built when the
 * class is first used; its constructor fills in defaults with Reset and then overwrites them with
 * Load. Save writes both parts as one JSON object under the PlayerPrefs key "settings", and Load
 * reads the same two properties back, falling back to Reset if mapping fails. The fileAction flag
 * makes Load and Save return at once if either is called while one of them is running.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using LitJson;

public sealed class Settings
{
    public enum DebugSwitches
    {
        ShowGhostfaceInfo = 1,
        ShowVictimInfo = 2,
        ShowWalldistance = 3,
        ShowDoorTriggerInfo = 4,
        ShowFPS = 0
    }

    /// <summary>
    /// LitJson maps this struct by its field names, so renaming a field changes the stored JSON
    /// keys, and values saved under the old name are no longer read back.
    /// </summary>
    public struct GlobalSettings
    {
        public int MusicVolume;
        public int SoundFXVolume;
        /// <summary>
        /// Reset always allocates ten entries, all false.
        /// </summary>
        public bool[] DebugSwitch;
        public bool FirstTipShown;
        public bool QteTipShown;
        public bool FirstLevelPlayed;
    }

    private const string fileName = "settings.txt";
    /// <summary>
    /// Static readonly, so the constructor, and with it Load, has run before the first caller reads
    /// Instance.
    /// </summary>
    private static readonly Settings instance = new Settings ();
    public GlobalSettings Global;
    public List<TipMenu.Tip> ShownTips;
    private bool fileAction;

    private Settings ()
    {
        // Defaults come first, so if no data is stored or reading fails, every field still holds a
        // valid value and ShownTips is never null.
        Reset ();
		Load ();
    }

    public static Settings Instance
    {
        get
        {
			return instance;
        }
    }

    /// <summary>
    /// Only changes memory; nothing is persisted until Save is called.
    /// </summary>
    public void Reset ()
    {
        Global.MusicVolume = 70;
        Global.SoundFXVolume = 50;

        Global.FirstTipShown = false;
        Global.QteTipShown = false;
        Global.FirstLevelPlayed = false;

        //Debug Switches: only for Debug displays
        Global.DebugSwitch = new bool[10];
        for (int i = 0; i <10; i++){
            Global.DebugSwitch[i] = false;
        }

        ShownTips = new List<TipMenu.Tip> ();
    }

    public void Load ()
    {
        if (fileAction)
            return;

    	fileAction = true;

        // PlayerPrefs.GetString returns an empty string for a missing key, so on the first run the
        // length check skips parsing and the defaults stay.
        string data = PlayerPrefs.GetString("settings");
        
        if (data.Length > 0)
        {
            JsonData json = JsonMapper.ToObject(data);

            try
            {
                // If either property is missing or does not map, the catch resets everything, even
                // when Global was already replaced, so values from a partly read entry are never
                // kept.
                Global = JsonMapper.ToObject<GlobalSettings> (json["GlobalSettings"].ToJson());
                ShownTips = JsonMapper.ToObject<List<TipMenu.Tip>> (json["Tips"].ToJson());
            }
            catch(Exception) 
            {
                Reset();
            }
        }

        fileAction = false;
    }

    public void Save ()
    {
		if (fileAction)
			return;

        fileAction = true;

        // Produces {"GlobalSettings": {...}, "Tips": [...]}, the shape Load expects.
        JsonWriter json = new JsonWriter();
        json.WriteObjectStart();

        json.WritePropertyName("GlobalSettings");
        JsonMapper.ToJson(Global, json);

        json.WritePropertyName("Tips");
        JsonMapper.ToJson(ShownTips, json);

        json.WriteObjectEnd();
        PlayerPrefs.SetString("settings", json.ToString());

        fileAction = false;
    }

    // Warning: Weird Hack!
    // .. uses applicationPath to find Documents-Folder when generating iPad-build in ubuntu
    public string TextFilePath
    {
        // If dataPath is shorter than five characters, or has no '/' left after trimming,
        // Substring throws.
        get
        {             
            // construct Application.dataPath, but remove "/Data"
            // "data path: user/path/to/project/Build/Unity/GhostFace/GhostFace/GhostFace_Data"
            // but we want "user/path/to/project/Build/Unity/GhostFace/GhostFace"
            string applicationPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            
            // remove the second last level of subfolders, put the document folder in this level
            // user/path/to/project/Build/Unity/GhostFace/GhostFace -> user/path/to/project/Build/Unity
            // then add Document subfolder
            // user/path/to/project/Build/Unity + Documents/
            applicationPath = applicationPath.Substring(0, applicationPath.LastIndexOf('/'));
            
            // finally, add the settings.txt to the correct document folder path 
            // user/path/to/project/Build/Unity/Documents + settings.txt
            return applicationPath + "/Documents/settings.txt";
        }
    }
}
