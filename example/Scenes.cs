// The host's set-up: the device the game runs on, its two scenes and their execution order.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Starts afresh with the savegame in the given folder, on the given platform.
	/// </summary>
	public static void Setup(string savegameFolder, int seed = 1, RuntimePlatform platform = RuntimePlatform.Android)
	{
		Host.Reset();
		PlayGameServices.Reset();
		AdManager.Reset();
		Host.SetScreen(1280, 800);
		Host.SetPlatform(platform);
		Host.SetDataPath(savegameFolder);
		Host.SetQualityNames("Low", "High");
		Host.SetSeed(seed);
		Host.SetExecutionOrder(typeof(GameAnalytics), -400);
		Host.SetExecutionOrder(typeof(GameManager), -300);
		Host.SetExecutionOrder(typeof(QualityManager), -200);
		Host.SetExecutionOrder(typeof(MenuState), -100);
		Host.SetExecutionOrder(typeof(LocaManager), -50);
		Host.SetExecutionOrder(typeof(LocaText), 50);
		Host.RegisterScene("Menu", MenuScene.Build);
		Host.RegisterScene("Game", GameScene.Build);
	}

	/// <summary>
	/// Loads "Menu" and shows its first frame, before any input.
	/// </summary>
	public static void Start()
	{
		Host.LoadFirstScene("Menu");
		Host.Step(1f / 60f);
	}
}
