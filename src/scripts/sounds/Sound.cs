/*
 * A static registry of ISoundListener objects, plus factory methods that create a sound-source
 * GameObject and broadcast it to every listener. GetMostNoticableSound lets a victim choose the
 * nearest source it can hear among all SoundSource components in the scene. As a component, its
 * Start begins the looping background music, named "Music" so that SoundFile treats it as music
 * for volume.
 */
using UnityEngine;
using System.Collections;

public class Sound : MonoBehaviour
{
    /// <summary>
    /// Static, so destroying this component does not empty it; only Clear removes listeners. Attach
    /// does not check for duplicates, so a listener attached twice gets each event twice.
    /// </summary>
    static ArrayList attachedListeners = new ArrayList();
    public static void    Attach (ISoundListener listener)
    {
        attachedListeners.Add (listener);
    }

    public static void    Notify (SoundSource soundSource)
    {
        foreach(ISoundListener iSoundListener in attachedListeners)
        {
            iSoundListener.OnSoundEvent(soundSource);
        }
    }

    public static void    Clear ()
    {
        attachedListeners.Clear();
    }

    
    /// <summary>
    /// Only the emitter and duration are passed on to the created source.
    /// </summary>
    public static void    AddSoundSource (GameObject emitter, float duration, float range, bool isScary)
    {
        GameObject gameObject = new GameObject("SoundSource");
        // GetComponent returns the component just added.
        gameObject.AddComponent<SoundSource>();
        SoundSource soundSourceComponent = gameObject.GetComponent<SoundSource>();

        soundSourceComponent.SetDetails(emitter, duration);

        Notify(soundSourceComponent);
    }
        
    /// <summary>
    /// The scream, gunshot and footsteps sources get the emitter's current room instead of a
    /// duration. Notify accepts them, so they derive from SoundSource.
    /// </summary>
    public static void    AddScreamSound (Victim theScreamer)
    {
        GameObject gameObject = new GameObject("ScreamSound");
        gameObject.AddComponent<SoundSource_Scream>();
        SoundSource_Scream soundSourceComponent = gameObject.GetComponent<SoundSource_Scream>();

        soundSourceComponent.SetDetails(theScreamer.gameObject, theScreamer.GetCurrentRoom());

        Notify(soundSourceComponent);
    }

    public static void AddGunShotSound(GhostFace ghostFace)
    {
        GameObject gameObject = new GameObject("GunShotSound");
        gameObject.AddComponent<SoundSource_GunShot>();
        SoundSource_GunShot soundSourceComponent = gameObject.GetComponent<SoundSource_GunShot>();

        soundSourceComponent.SetDetails(ghostFace.gameObject, ghostFace.GetCurrentRoom());

        Notify(soundSourceComponent);
    }

    public static void AddRunningFootstepsSound(GhostFace ghostFace)
    {
        GameObject gameObject = new GameObject("Footsteps");
        gameObject.AddComponent<SoundSource_RunningFootsteps>();
        SoundSource_RunningFootsteps soundSourceComponent = gameObject.GetComponent<SoundSource_RunningFootsteps>();

        soundSourceComponent.SetDetails(ghostFace.gameObject, ghostFace.GetCurrentRoom());

        Notify(soundSourceComponent);
    }

    public static SoundSource GetMostNoticableSound (Victim victim)
    {
        // The starting bound is a squared distance: a source 1000 units or more away (1000² =
        // 1,000,000) is never chosen.
        float closestSoundPropDistance = 1000000.0f;
        SoundSource mostNoticableSound = null;
        
        Vector3 victimPosition = victim.transform.position;

        // Searches the whole scene on every call, including the scream, gunshot and footsteps
        // sources.
        Object[] allSounds = Object.FindObjectsOfType(typeof(SoundSource));
        
        // iterate wich all sounds
        //   if hearable by this victim
        //     if nearer than previous best sound
        //       use this sound as mostNoticableSound
        foreach (SoundSource sound in allSounds)
        {
            if(sound.CanBeHeard(victim))
            {
                // Comparing squared distances gives the same order as true distances without a
                // square root.
                float distance = (sound.GetPosition () - victimPosition).sqrMagnitude;
                
                if(distance < closestSoundPropDistance) 
                {
                    closestSoundPropDistance = distance;
                    mostNoticableSound = sound;
                }
            }
        }
        
        // Null when no source can be heard by this victim.
        return mostNoticableSound;
    }
    
    SoundFile backgroundSoundGame;


    // Use this for initialization
    void Start()
    {        
        // Named before Play, because SoundFile.Play picks the music volume by that name.
        backgroundSoundGame = new SoundFile("Audio/GameMusic1", null, true);
        backgroundSoundGame.SetName("Music");
        backgroundSoundGame.Play();
    }
}
