// Issue 7: play services, achievements, ads and analytics.
using System.IO;
using System.Linq;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// A signed-in game: auto login from the savegame, a chain of two scored, then out of water.
	/// </summary>
	PlayerControl PlaySignedInGame(int gameCount = 2)
	{
		Save(settings => settings.autoLogin = true);
		PlayerControl player = TakeOff();
		Assert.True(GameManager.playServices.isAuthenticated);
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		player.PickUpItem(EnergyType.Fire, player.position);
		player.PickUpItem(EnergyType.Fire, player.position);
		player.PickUpItem(EnergyType.Water, player.position);
		GameManager.gameSettings.gameCount = gameCount;
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		return player;
	}

	static string Achievements()
	{
		PlayGameServices.showAchievements();
		return Host.log.Last();
	}

	[Fact]
	public void SignInShowsTheHourglassThenTheServiceButtonsAndLaterStartsSignInSilently()
	{
		Start();
		int signIns = 0;
		GPGManager.authenticationSucceededEvent += id => ++signIns;
		Play("click GooglePlayButton");
		Assert.True(Active("HourGlass"));
		Assert.False(Find<Button>("GooglePlayButton").interactable);
		ScenePlayServices().Login(true);
		Play("wait 0.2");
		Assert.Equal(1, signIns);
		Assert.False(Active("GooglePlayButton"));
		Assert.True(Active("LeaderboardsButton") && Active("AchievementsButton"));

		Play("click PlayButton", "wait 1.5");
		Scenes.Setup(m_folder);
		Start();
		Play("wait 0.2");
		Assert.True(ScenePlayServices().isAuthenticated);
	}

	static PlayServices ScenePlayServices()
	{
		return Object.FindObjectOfType<PlayServices>();
	}

	[Fact]
	public void GameOverSubmitsTheScoresAndTheBoardsLoadBack()
	{
		PlaySignedInGame();
		Assert.Equal(3, GameManager.playServices.hiscore);
		Assert.Equal(3, GameManager.playServices.totalScore);
		Assert.True(Active("LeaderboardsButton") && Active("AchievementsButton"));
		Play("click LeaderboardsButton", "click AchievementsButton");
		Assert.True(Logged("the leaderboards screen would open"));
		Assert.True(Logged("the achievements screen would open"));
	}

	[Fact]
	public void ABetterScoreOnTheServiceRaisesTheLocalOnesAndTopsTheWeekWithOthersForTheCrown()
	{
		Play("score local_player 500", "score rival 100");
		PlaySignedInGame();
		GameSettings settings = GameManager.gameSettings;
		Assert.Equal(500, settings.hiscore);
		Assert.Equal(503, settings.totalScore);
		Assert.True(settings.frogKing);
		Play("wait 2");
		Assert.Equal("Win", Find<Animator>("CrownUI").GetStateName(0));
		Assert.Contains(Host.sounds, s => s.clip == "CrownWin");
	}

	[Fact]
	public void UnderARivalGivesNoCrown()
	{
		Play("score rival 100");
		PlaySignedInGame();
		Play("wait 2");
		Assert.False(GameManager.gameSettings.frogKing);
		Assert.False(Find<Image>("CrownUI").enabled);
	}

	[Fact]
	public void AchievementsReachTheServiceWhileSignedInAndStayInTheSavegame()
	{
		Save(settings => settings.autoLogin = true);
		PlayerControl player = TakeOff();
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		for (int i = 0; i < 6; ++i)
			player.PickUpItem(EnergyType.Fire, player.position);
		Play("click PauseButton", "click ResumeButton", "wait 1");
		GameManager.gameSettings.gameCount = 99;
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		Bubble bubble = Object.FindObjectsOfType<Bubble>().First();
		Vector3 point = Camera.main.WorldToScreenPoint(bubble.transform.position);
		Play(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y), "wait 0.1");

		string list = Achievements();
		Assert.Contains("FIVE_TIMES_PLAYED_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("HUNDRED_TIMES_PLAYED_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("BRONZE_CHAIN_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("COFFEE_BREAK_ACHIEVEMENT_ID locked, 1 steps", list);
		Assert.Contains("BUBBLE_TAP_ACHIEVEMENT_ID locked, 1 steps", list);
		Assert.Contains("MOONSHINE_BUBBLES_ACHIEVEMENT_ID " + (Object.FindObjectOfType<Moon>().isFullMoon ? "unlocked" : "locked"), list);

		Play("click MenuButton", "wait 1");
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "savegame.xml"));
		Assert.Contains("<int>100</int>", saved);
	}

	[Fact]
	public void SignedOutNothingIsSent()
	{
		PlayerControl player = TakeOff();
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		for (int i = 0; i < 6; ++i)
			player.PickUpItem(EnergyType.Fire, player.position);
		Play("click PauseButton", "click ResumeButton", "wait 1");
		Assert.Equal(1, GameManager.achievements.counts[(int)AchievementName.CoffeeBreak]);
		Assert.EndsWith("would open. ", Achievements());
		Assert.False(Active("LeaderboardsButton"));
	}

	[Fact]
	public void OffAndroidTheGameRunsOnTheDummyServices()
	{
		Scenes.Setup(m_folder, 1, RuntimePlatform.LinuxPlayer);
		Start();
		Play("click GooglePlayButton", "wait 0.1");
		Assert.True(ScenePlayServices().isAuthenticated);
		Assert.Equal(-1, ScenePlayServices().hiscore);
		NoExceptions();
	}

	[Fact]
	public void BannerShowsOnPauseAndGameOverAndInterstitialsOnPauseAndEveryTwentiethGame()
	{
		PlayerControl player = TakeOff();
		Assert.True(AdManager.interstitialLoaded);
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		Play("click PauseButton");
		Assert.True(AdManager.bannerVisible);
		Assert.Equal(1, Host.log.Count(line => line.Contains("interstitial shown")));
		Play("click ResumeButton");
		Assert.False(AdManager.bannerVisible);

		GameManager.gameSettings.gameCount = 19;
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		Assert.True(AdManager.bannerVisible);
		Assert.Equal(2, Host.log.Count(line => line.Contains("interstitial shown")));
		Play("click MenuButton");
		Assert.False(AdManager.bannerVisible);
	}

	[Fact]
	public void AnalyticsQueuesScreensAndEventsAndSendsThemOnSceneChange()
	{
		Save(settings => settings.gameCount = 2);
		Start();
		Play("click OptionsButton", "click QualityButton");
		Assert.Equal(new[] { "screen Title", "event Button/Quality/None" }, GameAnalytics.instance.pendingHits);
		Assert.False(Logged("GameAnalytics: screen Title"));
		Play("click PlayButton", "wait 1.5");
		Assert.True(Logged("GameAnalytics: event Button/Quality/None"));
		Assert.Contains(GameAnalytics.instance.pendingHits, hit => hit.StartsWith("screen Intro"));
	}

	[Fact]
	public void ACorruptSavegameLogsItsExceptionEvent()
	{
		Save(settings => settings.hiscore = 1234);
		string file = Path.Combine(Application.persistentDataPath, "savegame.xml");
		File.WriteAllText(file, File.ReadAllText(file).Replace("1234", "9999"));
		Start();
		Assert.Contains("event Exception/SavegameCorrupted/None", GameAnalytics.instance.pendingHits);
	}
}
