// Stand-in for the Unity engine (UnityEngine): Time, advanced by the player a frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double gameTime, realTime;

        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)realTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        // scaled seconds since the start
        internal static float GameTime { get { return (float)gameTime; } }

        internal static void Advance()
        {
            realTime += UnityPlayer.FrameTime;
            deltaTime = UnityPlayer.FrameTime * timeScale;
            gameTime += deltaTime;
            frameCount++;
        }

        internal static void Clear()
        {
            gameTime = realTime = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
