// Bubbles, chains and score, game over, pause, retry and back to the menu.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests start from Hover, so the player holds still while bubbles, items and chains are
/// driven by PickUp, direct calls, or bubbles moved into place.
/// </summary>
public class ScoreTests : GameTest
{
	/// <summary>
	/// The bubbles the spawner's waves bring, the first ones moved to the given places.
	/// </summary>
	static Bubble[] MoveBubbles(params Vector3[] places)
	{
		// Steps 0.1 seconds at a time until at least as many bubbles exist as places are given,
		// for at most 100 steps or ten seconds. If fewer appear, the indexing below throws.
		for (int i = 0; i < 100 && Object.FindObjectsOfType<Bubble>().Length < places.Length; ++i)
			Host.Step(0.1f);
		Bubble[] bubbles = Object.FindObjectsOfType<Bubble>();
		// The first bubbles in FindObjectsOfType order are the ones moved; the others keep their
		// places, and all are returned.
		for (int i = 0; i < places.Length; ++i)
			bubbles[i].transform.position = places[i];
		return bubbles;
	}

	[Fact]
	public void BubblesRiseFromTheSpawnPointsOutOfPoolsAndLeaveToThePool()
	{
		Hover();
		Play("wait 3");
		Bubble[] bubbles = Object.FindObjectsOfType<Bubble>();
		Assert.NotEmpty(bubbles);
		// After three seconds at least one bubble must exist, and each one must be parented to the
		// spawner.
		Assert.All(bubbles, b => Assert.Equal(GameManager.bubbleSpawner.transform, b.transform.parent));
		Bubble bubble = bubbles[0];
		Vector3 start = bubble.transform.position;
		Play("wait 0.5");
		// Half a second later the first bubble must be higher and further left.
		Assert.True(bubble.transform.position.y > start.y && bubble.transform.position.x < start.x);

		// At x -8.5, within 1.5 seconds, the bubble must be deactivated and marked free in its
		// pool.
		bubble.transform.position = new Vector3(-8.5f, 0f, 0f);
		Play("wait 1.5");
		Assert.False(bubble.gameObject.activeSelf);
		Assert.True(bubble.GetComponent<PoolObject>().isAvailableForReuse);
	}

	[Fact]
	public void NoMoreBubblesOfOneTypeInARowThanTheBalancingAllows()
	{
		Hover();
		// With one bubble per wave and at most one of a type in a row, the types of new bubbles
		// must alternate.
		GameManager.bubbleBalancing.m_maxBubblesOfSameTypeInARow = 1;
		GameManager.bubbleBalancing.m_maxSpawnCount = 1;
		List<EnergyType> types = new List<EnergyType>();
		Bubble[] before = Object.FindObjectsOfType<Bubble>();
		// A bubble counts as new when it is present now but was not present after the previous
		// step. Up to 300 steps of 0.1 seconds collect ten of them.
		for (int i = 0; i < 300 && types.Count < 10; ++i)
		{
			Play("wait 0.1");
			Bubble[] now = Object.FindObjectsOfType<Bubble>();
			types.AddRange(now.Except(before).Select(b => b.energyType));
			before = now;
		}
		Assert.Equal(10, types.Count);
		for (int i = 1; i < types.Count; ++i)
			Assert.NotEqual(types[i - 1], types[i]);
	}

	[Fact]
	public void OverlappingBubblesPart()
	{
		Hover();
		// The two bubbles start a hundredth of a unit apart with climb and minimum speed set to
		// zero, so any gap comes from their parting. After a second they must be more than 0.1
		// apart.
		Bubble[] bubbles = MoveBubbles(new Vector3(2f, 0f, 0f), new Vector3(2.01f, 0f, 0f));
		for (int i = 0; i < 2; ++i)
		{
			bubbles[i].climbSpeed = 0f;
			bubbles[i].minSpeed = 0f;
		}
		Play("wait 1");
		Assert.True((bubbles[0].transform.position - bubbles[1].transform.position).magnitude > 0.1f);
	}

	[Fact]
	public void FlyingIntoABubblePicksItUpAndItsEnergyFliesToTheBar()
	{
		PlayerControl player = Hover();
		Bubble bubble = MoveBubbles(player.position)[0];
		// The spawner is stopped after the bubble is placed on the player, so no new bubble adds
		// energy during the check.
		GameManager.bubbleSpawner.enabled = false;
		Energy energy = bubble.energyType == EnergyType.Fire ? GameManager.energyManager.fireEnergy : GameManager.energyManager.waterEnergy;
		float before = energy.current;
		Play("wait 0.1");
		// The pickup must add the first entry of the item energy table to the energy of the
		// bubble's type.
		Assert.Equal(before + GameManager.energyBalancing.itemEnergies[0], energy.current);
		Assert.Equal("Burst", bubble.GetComponentsInChildren<Animator>().First(a => a.name == "Bubble").GetStateName(0));
		Play("wait 1.2");
		// The indicator name is built from the type, giving FireEnergyIndicator or
		// WaterEnergyIndicator.
		Assert.Equal("Flash", Find<Animator>(bubble.energyType + "EnergyIndicator").GetStateName(0));
		Assert.False(bubble.gameObject.activeSelf);
	}

	[Fact]
	public void ABurstBubbleDropsAnItemThatCanBeCaughtOrHissesInTheSwamp()
	{
		PlayerControl player = Hover();
		Bubble bubble = MoveBubbles(new Vector3(2f, 3f, 0f))[0];
		EnergyType type = bubble.energyType;
		// Bursting a bubble away from the player must drop exactly one item. The item must fall,
		// touch the water and be gone within 2.3 seconds, and only a fire item also hisses.
		bubble.Burst(false);
		Item item = Object.FindObjectsOfType<Item>().Single();
		float y = item.transform.position.y;
		Play("wait 0.3");
		Assert.True(item.transform.position.y < y);
		Play("wait 2");
		Assert.False(item.gameObject.activeSelf);
		Assert.Contains(Host.sounds, s => s.clip == "WaterTouch");
		Assert.Equal(type == EnergyType.Fire, Host.sounds.Any(s => s.clip == "ItemFireHiss"));

		int chains = GameManager.itemManager.chainCounter;
		// A water item spawned right on the player must count as a pickup and raise the chain
		// counter by one.
		GameManager.itemSpawner.Spawn(EnergyType.Water, player.position);
		Play("wait 0.1");
		Assert.Equal(chains + 1, GameManager.itemManager.chainCounter);
	}

	[Fact]
	public void SameTypePickupsGrowTheChainAndATypeChangeScoresIt()
	{
		PlayerControl player = Hover();
		// Six fire pickups make a chain labelled 6, rated Good, with shooting stars. One water
		// pickup then ends the chain, and the score becomes 42 at once.
		PickUp(player, EnergyType.Fire, 6);
		Play("wait 0.1");
		string screen = Show();
		Assert.Contains("text FireChainLabel: 6", screen);
		Assert.Contains("text RatingText: Good", screen);
		Assert.NotEmpty(Object.FindObjectsOfType<ShootingStar>());

		PickUp(player, EnergyType.Water, 1);
		Assert.Equal(42, GameManager.scoreManager.score);
		screen = Play("wait 0.1", "show");
		Assert.Contains(": +42", screen);
		Assert.Contains("text WaterChainLabel: 1", screen);
		// The score label must reach 42 within two seconds.
		Assert.Contains("text Score: 42", Play("wait 2", "show"));
	}

	[Fact]
	public void DyingWithAnOpenChainShowsItLost()
	{
		PlayerControl player = Hover();
		// Three water pickups followed by running out of water must show the open chain as -6 and
		// disable the chain score.
		PickUp(player, EnergyType.Water, 3);
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 0.1");
		Assert.Contains(": -6", Show());
		Assert.False(Find<Text>("ChainScore").enabled);
	}

	[Fact]
	public void AnEmptyEnergyTableSkipsTheEnergyStep()
	{
		PlayerControl player = Hover();
		// With an empty energy table, the pickups must leave fire energy unchanged but still count
		// a chain of two, without exceptions.
		GameManager.energyBalancing.m_itemEnergies = new int[0];
		float before = GameManager.energyManager.fireEnergy.current;
		PickUp(player, EnergyType.Fire, 2);
		Assert.Equal(before, GameManager.energyManager.fireEnergy.current);
		Assert.Equal(2, GameManager.itemManager.currentChain);
		NoExceptions();
	}

	[Fact]
	public void NoChainScoresNothingAndChainsPastTheLastBoundsGetTheTopFactor()
	{
		// A ChainBalancing with its default fields must score 0 for no chain, give a chain of 0
		// the factor 1, and give a chain of 18 the top factor 5.
		ChainBalancing chains = new GameObject("Chains").AddComponent<ChainBalancing>();
		Assert.Equal(0, chains.CalculateScore(0));
		Assert.Equal(new[] { 1, 5 }, new[] { 0, 18 }.Select(chains.CalculateChainFactor));
	}

	[Fact]
	public void ItemManagerStartsANewChainOnATypeChange()
	{
		ItemManager items = new GameObject("Items").AddComponent<ItemManager>();
		// Fire, Fire, Water must return false, true, false. Afterwards the current chain is 1, the
		// last chain is 2 and one chain has ended.
		Assert.Equal(new[] { false, true, false }, new[] { EnergyType.Fire, EnergyType.Fire, EnergyType.Water }.Select(items.RegisterPickedUpItem));
		Assert.Equal(1, items.currentChain);
		Assert.Equal(2, items.lastChain);
		Assert.Equal(1, items.chainCounter);
	}

	[Fact]
	public void APoolRunsDryAtItsMaximumAndFreedBubblesAreReused()
	{
		Hover();
		BubbleBalancing balancing = GameManager.bubbleBalancing;
		// Zero spawn time, four bubbles per wave and an empty overlap mask make the spawner drain
		// the pool. When it runs dry the message is logged, and twice the pool maximum of bubbles
		// exist.
		balancing.m_minSpawnTime = balancing.m_maxSpawnTime = 0f;
		balancing.m_minSpawnCount = balancing.m_maxSpawnCount = 4;
		GameManager.bubbleSpawner.m_overlapLayerMask = 0;
		Play("wait 3");
		Assert.True(Logged("No more bubbles in pool!"));
		Bubble[] bubbles = Object.FindObjectsOfType<Bubble>();
		Assert.Equal(2 * GameManager.bubbleSpawner.m_maxPoolObjects, bubbles.Length);

		// Marking a bubble free must deactivate it, and it must be active again after the next 0.1
		// seconds.
		bubbles[0].GetComponent<PoolObject>().isAvailableForReuse = true;
		Assert.False(bubbles[0].gameObject.activeSelf);
		Play("wait 0.1");
		Assert.True(bubbles[0].gameObject.activeSelf);
	}

	[Fact]
	public void GameOverCountsTheScoreUpWithANewHiscoreAndKeepsItInTheSettings()
	{
		// Two fire pickups, one water pickup, then death. After 2.6 seconds the result screen
		// starts its score at 0, and 2.5 seconds later it has counted up to 3.
		PlayerControl player = Hover();
		PickUp(player, EnergyType.Fire, 2);
		PickUp(player, EnergyType.Water, 1);
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 2.6");
		Assert.True(Active("ResultScreen"));
		Assert.Equal("0", Find<Text>("ScoreValue").text);
		Play("wait 2.5");
		string screen = Show();
		Assert.Contains("text ScoreValue: 3", screen);
		Assert.Contains("text HiscoreValue: 3", screen);
		Assert.Contains("text TotalScoreValue: 3", screen);
		Assert.Equal("NewHiscoreBg", Find<Image>("HiscoreGraphic").sprite.name);
		Assert.Contains(Host.sounds, s => s.clip == "Hiscore");
		Assert.Contains("text Hint: Tap to breathe fire.", screen);
		GameSettings settings = GameManager.gameSettings;
		// The count saved as 2 by EnterGame must be 3 after this game, and the hiscore and the
		// total must both equal the single score of 3.
		Assert.Equal(3, settings.gameCount);
		Assert.Equal(3, settings.hiscore);
		Assert.Equal(3, settings.totalScore);
		NoExceptions();
	}

	[Fact]
	public void TappingBubblesAtGameOverBurstsThem()
	{
		Hover();
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		Bubble bubble = MoveBubbles(new Vector3(3f, 0f, 0f))[0];
		Vector3 screen = Camera.main.WorldToScreenPoint(bubble.transform.position);
		// The tap goes to the bubble's screen point, formatted with the invariant culture so the
		// decimal separator is a dot. It must burst the bubble, play a pickup sound and drop one
		// item.
		Play(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y));
		Assert.Equal("Burst", bubble.GetComponentsInChildren<Animator>().First(a => a.name == "Bubble").GetStateName(0));
		Assert.Contains(Host.sounds, s => s.clip.StartsWith("BubblePickUp"));
		Assert.Single(Object.FindObjectsOfType<Item>());
	}

	[Fact]
	public void PauseFreezesTimeAndMusicAndResumeRampsBack()
	{
		Hover();
		AudioSource music = Object.FindObjectOfType<Maestro>().GetComponent<AudioSource>();
		// Pause must set the time scale to 0, stop the music and show the pause screen.
		Play("click PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Active("PauseScreen"));
		Assert.False(music.isPlaying);
		Assert.Contains("ResumeButtonLabel", Show());

		Play("click ResumeButton");
		// Resume restarts time below 1, and within a second it must be back at 1 with the music
		// playing.
		Assert.True(Time.timeScale < 1f);
		Play("wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.False(Active("PauseScreen"));

		Play("key Escape");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void RetryReloadsTheGameAndMenuGoesBackWithoutTheMusic()
	{
		Hover();
		Maestro maestro = Object.FindObjectOfType<Maestro>();
		GameManager.energyManager.waterEnergy.current = 0f;
		// Retry must reload Game with the player back near its start, left of -5, and keep the
		// same Maestro object.
		Play("wait 4", "click RetryButton", "wait 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(GameManager.playerControl.position.x < -5f);
		Assert.Same(maestro, Object.FindObjectOfType<Maestro>());

		Play("tap", "wait 2");
		GameManager.energyManager.waterEnergy.current = 0f;
		// After the second game over, Menu must destroy the Maestro at once, so it tests false. A
		// second later Menu is loaded, and the two games played from a count of 2 leave 4 in the
		// savegame.
		Play("wait 4", "click MenuButton");
		Assert.False(maestro);
		Play("wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Contains("<gameCount>4</gameCount>", File.ReadAllText(Path.Combine(Application.persistentDataPath, "savegame.xml")));
	}
}
