// The start's scene table: each scene of the game built in code with the objects, tags, layers and
// inspector fields that its scripts look for (Unity would load them from the scene files).
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		UnityPlayer.ClearScenes();
		UnityPlayer.AddScene("splash", BuildSplash);
		UnityPlayer.AddScene("menu", BuildMenu);
		for (int level = 1; level <= Constants.MaxLevels; level++)
		{
			int n = level;
			UnityPlayer.AddScene("level" + n, () => LevelScene.Build(n));
		}
	}

	/// <summary>The camera with the audio listener that sound files attach to; every scene has one.</summary>
	public static GameObject AddCamera(string name)
	{
		GameObject camera = new GameObject(name);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		return camera;
	}

	static void BuildSplash()
	{
		new GameObject("InputManager").AddComponent<InputManager>();
		AddCamera("Main Camera");
		SplashStateManager splash = new GameObject("Splash").AddComponent<SplashStateManager>();
		splash.splashTextures = new Texture2D[] {
			(Texture2D)Resources.Load("Menu/texture_logo_scream"),
			(Texture2D)Resources.Load("Menu/texture_background_mainmenu-landscape") };
		splash.screamLogo = (Texture2D)Resources.Load("Menu/texture_logo_scream");
	}

	static void BuildMenu()
	{
		new GameObject("InputManager").AddComponent<InputManager>();
		AddCamera("Main Camera");
		new GameObject("MenuStateManager").AddComponent<MenuStateManager>();
	}
}
