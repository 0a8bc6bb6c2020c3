using UnityEngine;

/// <summary>
/// Plays a clip through its own AudioSource on a child GameObject of a parent object.
/// </summary>
public class SoundFile
{
    public AudioClip audioFileSource = null;                //the actual audio that plays

    private AudioSource audioFilePlayer = null;             //the audio source component that plays the clip
    private GameObject audioFileGameObject = null;          //the game object of the audio that was createad
    private GameObject parentGameObject = null;             // the game object that the audio file should "belong to" logically, so that the audio can walk with or near it and stuff

    /// <summary>
    /// This constructor does not call Setup, so Play, Stop and Pause do nothing and DonePlaying
    /// returns true.
    /// </summary>
    public SoundFile(string soundSourcePath)
    {
        audioFileSource = ResourcesManager.Instance.GetAudio(soundSourcePath);
    }

    public SoundFile(string soundSourcePath, GameObject parentObject, bool loopSound)  //constructor
    {

        audioFileSource = ResourcesManager.Instance.GetAudio(soundSourcePath);

        Setup(parentObject, loopSound); //set up all "intital" data for the audioFIle

    }

    public void Play()
    {
 
        // A null parent means Setup never finished, so there is no player to use.
        if (parentGameObject == null)
            return;
        // Volume is reapplied on every Play, so settings changes take effect. "Music" picks the
        // music volume and every other name gets the FX volume.
        if (audioFilePlayer.name == "Music")
        {
            audioFilePlayer.volume = Constants.generalMusicVolume;
        }
        else {
            audioFilePlayer.volume = Constants.generalFXVolume;
        }
     
        audioFilePlayer.Play();

    }

    public bool DonePlaying()
    {
        
        if (parentGameObject == null)
            return true;
        
        return !audioFilePlayer.isPlaying;
        
    }

    public void Stop()
    {

        if (parentGameObject == null)
            return;

        audioFilePlayer.Stop();
    }

    public void Pause()
    {

        if (parentGameObject == null)
            return;

        audioFilePlayer.Pause();
    }

    public string GetName()
    {
        return audioFilePlayer.name;
    }

    public void SetName(string name)
    {
        
        // This renames the GameObject; the static volume and music helpers match sources by this
        // name.
        audioFilePlayer.name = name;
    }

    public void SetSoundVolume(float volume)
    {
        if (audioFilePlayer != null)
        {
            audioFilePlayer.volume = volume;

        }
    }
    
    public void Setup(GameObject parentObject, bool loopSound)
    {
        
        // Without a parent, the sound attaches to the AudioListener's object and so plays at the
        // listener. If there is no listener, nothing is created.
        if (parentObject == null)
        {
     
            AudioListener parentAudioListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

            if (parentAudioListener == null)       //if we havent found an audio managger, we cant really so much
                return;

            parentGameObject = parentAudioListener.transform.gameObject;


            if (parentGameObject == null || parentAudioListener == null)       //if we still havent found an audio managger, we cant really so much
                return;
        }
        else
        {
            parentGameObject = parentObject;
        }


        // The child count in the name tells sibling sound objects apart.
        audioFileGameObject = new GameObject(parentGameObject.name + " SoundFileChild Nr: " + (parentGameObject.transform.childCount + 1));

        audioFilePlayer = audioFileGameObject.AddComponent(typeof(AudioSource)) as AudioSource; //set up the audiosource component on the game object

        audioFilePlayer.clip = audioFileSource;     //give the audio player the actual audio clip

        audioFilePlayer.loop = loopSound;           //set the loop setting before play.
      // Keeps the clip silent until Play is called.
      audioFilePlayer.playOnAwake = false;

        // Parented so the sound follows its parent, and placed at the parent's position.
        audioFileGameObject.transform.parent = parentGameObject.transform; //put the game object with the audio source and audioclip into the scene as child.

        audioFileGameObject.transform.position = parentGameObject.transform.position; // must be put at the desired position in the scene

    }

    public static void changeMusicVolume(){

        AudioSource[] audios = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach(AudioSource source in audios){
            if(source.name == "Music"){
                source.volume = Constants.generalMusicVolume;
            }
        
        }
    }
    
    public static void changeFXVolume(){
        
        AudioSource[] audios = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach(AudioSource source in audios){
            // Every source not named "Music" counts as an effect.
            if(source.name != "Music"){
                source.volume = Constants.generalFXVolume;
            }
            
        }
    }
    
    public static void StopBackGroundMusic(){
        AudioSource[] audios = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach(AudioSource source in audios){
            if(source.name == "Music"){
                source.Stop();
            }
        }
    }
    public static void StartBackGroundMusic(){
        AudioSource[] audios = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach(AudioSource source in audios){
            if(source.name == "Music"){
                source.Play();
            }        
        }
    }
}
