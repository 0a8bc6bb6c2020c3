/*
 * Keeps one process-wide cache of textures and audio clips loaded through Resources, held by an
 * eagerly built singleton. It also fixes a GUI scale factor from the screen size when the class is
 * first used.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ResourcesManager
{
    ResourcesManager()
    {
        Init();
    }
    
    static readonly ResourcesManager instance= new ResourcesManager();
    public static ResourcesManager Instance
    {
        get 
        {            
            return instance; 
        }
    }

    private float scaleFactor= 1.0f;    //The factor that we'll use to downscale the size of the gui objects
 
    public float ScaleFactor
    {
        get { return this.scaleFactor; }
    }

    private Vector2 scaleVector= new Vector2(1.0f,1.0f);

    public Vector2 ScaleVector
    {
        get { return this.scaleVector; }
    }

    private ResourceTypeLoader loaderType;

    private Dictionary<string,Texture2D> textureRes;
    private Dictionary<string,AudioClip> audioRes;

    private void Init()
    {
        scaleFactor = 1.0f;
        scaleVector.Set(scaleFactor, scaleFactor);
        
        // Matches exact resolutions in either orientation. For example, 800×480 gives 0.75, and
        // any size not listed keeps 1.0.
        if (Screen.width == 480 && Screen.height == 320 || Screen.width == 320 && Screen.height == 480)
        {
            scaleFactor = 0.5f;
            scaleVector.Set(scaleFactor, scaleFactor);
        }
        else if (Screen.width == 480 && Screen.height == 854 || Screen.width == 854 && Screen.height == 480)
        {
            scaleFactor = 0.75f;
            scaleVector.Set(scaleFactor, scaleFactor);            
        }
        else if (Screen.width == 480 && Screen.height == 800 || Screen.width == 800 && Screen.height == 480)
        {
            scaleFactor = 0.75f;
            scaleVector.Set(scaleFactor, scaleFactor);
        }
        else if (Screen.width == 600 && Screen.height == 1024 || Screen.width == 1024 && Screen.height == 600)
        {
            scaleFactor = 0.9375f;
            scaleVector.Set(scaleFactor, scaleFactor);
        }

        loaderType = ResourceTypeLoader.HighRes;

        textureRes= new Dictionary<string, Texture2D>();
        audioRes = new Dictionary<string, AudioClip>();
    }

    /// <summary>
    /// The guard passes only while the type is HighRes. A change away from HighRes therefore
    /// sticks, while setting HighRes again keeps it changeable.
    /// </summary>
    public void SetResourcsManagerType(ResourceTypeLoader type)
    {
        if (loaderType != ResourceTypeLoader.HighRes)
        {
            //We should only be able to set this once: Init chose high resolution until then
            return;
        }

        loaderType = type;
    }

    /// <summary>
    /// None returns null without caching. The cache is checked before the loader type, so textures
    /// loaded before a type change keep their earlier variant. LowRes loads the name with "Low"
    /// appended but stores it under the plain name. Whatever Load returns, null included, is
    /// cached.
    /// </summary>
    public Texture2D GetTexture(string textureName)
    {
        if (loaderType == ResourceTypeLoader.None)
        {
            return null;
        }

        if(textureRes.ContainsKey(textureName))
        {
            return textureRes[textureName];
        }

        if (loaderType == ResourceTypeLoader.LowRes)
        {
            textureRes.Add(textureName, (Texture2D)Resources.Load(textureName + "Low"));
        }
        else
        {
            textureRes.Add(textureName, (Texture2D)Resources.Load(textureName));
        }

        return textureRes[textureName];
    }

    /// <summary>
    /// Same per-name cache for clips, with no loader-type handling.
    /// </summary>
    public AudioClip GetAudio(string audioName)
    {
        if (audioRes.ContainsKey(audioName))
        {
            return audioRes[audioName];
        }

        audioRes[audioName] = (AudioClip)Resources.Load(audioName);
        return audioRes[audioName];
    }

    /// <summary>
    /// Only drops the dictionary entries, so the next Get call loads again.
    /// </summary>
    public void UnloadAll()
    {
        textureRes.Clear();
        audioRes.Clear();
    }
}
