/*
 * Holds a global pause state. Pause sets Time.timeScale to 0 and SlowMotion sets it to 0.01; both
 * save the previous scale for UnPause to restore. They share isPaused, so a second call while
 * paused is ignored.
 */
using UnityEngine;

public class Game
{
    
    private static bool isPaused = false;
    private static float timeScale;


    public static bool IsPaused()
    {
        return isPaused;
    }
    
    public static void Pause()
    {       
        if (!isPaused)
        {
            timeScale = Time.timeScale;
            isPaused = true;
            
            Time.timeScale = 0.0f;
        }
    }


    public static void SlowMotion()
    {
        if (!isPaused)
        {
            timeScale = Time.timeScale;
            isPaused = true;
            Time.timeScale = 0.01f;
        }
    }
    
    public static void UnPause()
    {
        if (isPaused)
        {
            Time.timeScale = timeScale;
            isPaused = false;
        }
    }
    
}
