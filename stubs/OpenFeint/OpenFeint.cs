// Stand-in for OpenFeint: the social service with nobody signed in; each call prints one line.
using UnityEngine;

public static class OpenFeint
{
    /// <summary>
    /// Always false in this stub, as if the player never approved the service; every call below
    /// only logs a line and reaches no server.
    /// </summary>
    public static bool hasUserApprovedFeint
    {
        get { return false; }
    }

    public static void Initialize(DeviceOrientation orientation)
    {
        Print("Initialize " + orientation);
    }

    public static void LaunchDashboard()
    {
        Print("LaunchDashboard");
    }

    public static void ShowLeaderboards()
    {
        Print("ShowLeaderboards");
    }

    public static void ShowLeaderboard(string leaderboardId)
    {
        Print("ShowLeaderboard " + leaderboardId);
    }

    public static void UnlockAchievement(string achievementId)
    {
        Print("UnlockAchievement " + achievementId);
    }

    public static void SubmitHighScore(int score, string leaderboardId)
    {
        Print("SubmitHighScore " + score + " " + leaderboardId);
    }

    public static void SendSocialNotification(string text)
    {
        Print("SendSocialNotification " + text);
    }

    private static void Print(string call)
    {
        Debug.Log("OpenFeint: " + call + " (signed out)");
    }
}
