// Stand-in for the Unity engine (UnityEngine): Application, scene loading through the player's scene table.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get { return UnityPlayer.LoadedLevel; } }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\') + "/Data"; } }

        // loads at the end of the current frame
        public static void LoadLevel(string name) { UnityPlayer.RequestLoad(name); }

        public static void LoadLevel(int index)
        {
            string name = UnityPlayer.SceneName(index);
            if (name == null) UnityPlayer.Log("Level " + index + " couldn't be loaded");
            else UnityPlayer.RequestLoad(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            UnityPlayer.RequestLoad(name);
            return new AsyncOperation();
        }

        public static void OpenURL(string url) { UnityPlayer.Log("Application.OpenURL " + url); }

        // the player stops after this frame
        public static void Quit()
        {
            UnityPlayer.Log("Application.Quit");
            UnityPlayer.HasQuit = true;
        }
    }

    public sealed class AsyncOperation
    {
        internal AsyncOperation() { }
    }
}
