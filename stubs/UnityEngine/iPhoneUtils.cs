// Stand-in for the Unity engine (UnityEngine): iPhone device utilities and orientation.
namespace UnityEngine
{
	public enum DeviceOrientation
	{
		LandscapeLeft = 3
	}

	public static class iPhoneUtils
	{
		// the licence server answers, and refuses: always, whatever the settings
		public static bool isApplicationGenuineAvailable { get { return true; } }
		public static bool isApplicationGenuine { get { return false; } }
	}
}
