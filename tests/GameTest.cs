// Each test starts afresh: a new savegame folder, the example's scenes, "Menu" loaded, and a
// player typing the start's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string m_folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter m_output = new StringWriter();
	protected readonly Player m_player;

	protected GameTest()
	{
		Host.output = null;
		Scenes.Setup(m_folder);
		m_player = new Player(m_output);
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(m_folder))
			Directory.Delete(m_folder, true);
	}

	protected void Start()
	{
		Scenes.Start();
	}

	/// <summary>
	/// Changes the savegame before the game starts.
	/// </summary>
	protected static void Save(Action<game.GameSettings> change)
	{
		GameObject go = new GameObject("Savegame");
		SavegameManager savegame = go.AddComponent<SavegameManager>();
		savegame.Load();
		change(savegame.gameSettings);
		savegame.Save();
		UnityEngine.Object.Destroy(go);
	}

	/// <summary>
	/// From the menu into the game scene, on its given game.
	/// </summary>
	protected void EnterGame(int gameCount = 2)
	{
		Save(settings => settings.gameCount = gameCount);
		Start();
		Play("click PlayButton", "wait 1.5");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	/// <summary>
	/// A tap on the intro: the play animation runs and the player takes off.
	/// </summary>
	protected PlayerControl TakeOff()
	{
		EnterGame();
		Play("tap", "wait 2");
		return GameManager.playerControl;
	}

	/// <summary>
	/// Flying, but held in place so that no tap or fall gets in the way.
	/// </summary>
	protected PlayerControl Hover()
	{
		PlayerControl player = TakeOff();
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		return player;
	}

	protected static void PickUp(PlayerControl player, game.EnergyType type, int count)
	{
		for (int i = 0; i < count; ++i)
			player.PickUpItem(type, player.position);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	protected string Play(params string[] commands)
	{
		m_output.GetStringBuilder().Clear();
		foreach (string command in commands)
			m_player.Run(command);
		return m_output.ToString();
	}

	protected string Show()
	{
		return Play("show");
	}

	protected static T Find<T>(string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
	}

	/// <summary>
	/// An active object of that name is there.
	/// </summary>
	protected static bool Active(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Any(go => go.name == name);
	}

	protected static bool Logged(string text)
	{
		return Host.log.Any(line => line.Contains(text));
	}

	protected static void NoExceptions()
	{
		Assert.Empty(Host.exceptions);
	}
}
