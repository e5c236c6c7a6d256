// Play services, achievements, ads and analytics.
using System.IO;
using System.Linq;
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives a scripted game through the GameTest helpers and checks what reaches the play
/// services, ads and analytics, mostly through GameManager state and the Host log.
/// </summary>
public class ServiceTests : GameTest
{
	/// <summary>
	/// A signed-in game: auto login from the savegame, a chain of two scored, then out of water.
	/// </summary>
	PlayerControl PlaySignedInGame(int gameCount = 2)
	{
		// The savegame is written before hovering so that the game starts already set to log in
		// automatically, and the assertion after Hover checks that this sign-in happened.
		Save(settings => settings.autoLogin = true);
		PlayerControl player = Hover();
		Assert.True(GameManager.playServices.isAuthenticated);
		PickUp(player, EnergyType.Fire, 2);
		PickUp(player, EnergyType.Water, 1);
		// The game count is set before the game ends so that each caller can pick which
		// played-games threshold the coming game over reaches.
		GameManager.gameSettings.gameCount = gameCount;
		// Emptying the water energy ends the game, and the four-second wait lets the game over and
		// the score submission finish.
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		return player;
	}

	/// <summary>
	/// Hovering, a chain of six fires, then a pause and a resume.
	/// </summary>
	void ChainOfSixAndAPause()
	{
		PickUp(Hover(), EnergyType.Fire, 6);
		Play("click PauseButton", "click ResumeButton", "wait 1");
	}

	/// <summary>
	/// Opens the achievements view and returns the last logged line, which lists each achievement
	/// with its state while signed in.
	/// </summary>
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
		// The counter shows how many times the authentication-succeeded event fires during this
		// sign-in.
		GPGManager.authenticationSucceededEvent += id => ++signIns;
		Play("click GooglePlayButton");
		Assert.True(Active("HourGlass"));
		Assert.False(Find<Button>("GooglePlayButton").interactable);
		// The button click only starts the sign-in, with the hourglass shown and the button
		// disabled, and this call on the scene's PlayServices completes it.
		ScenePlayServices().Login(true);
		Play("wait 0.2");
		Assert.Equal(1, signIns);
		Assert.False(Active("GooglePlayButton"));
		Assert.True(Active("LeaderboardsButton") && Active("AchievementsButton"));

		Play("click PlayButton", "wait 1.5");
		// Setting up the scenes again and starting simulates a new launch, and the assertion below
		// checks that sign-in happens without any click.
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
		// The service already holds 500 for the local player and 100 for a rival, so the local
		// game's 3 points give a hiscore of max(500, 3) = 500 and a total of 500 + 3 = 503.
		Play("score local_player 500", "score rival 100");
		PlaySignedInGame();
		GameSettings settings = GameManager.gameSettings;
		Assert.Equal(500, settings.hiscore);
		Assert.Equal(503, settings.totalScore);
		Assert.True(settings.frogKing);
		// The extra wait gives the crown animation time to reach its Win state.
		Play("wait 2");
		Assert.Equal("Win", Find<Animator>("CrownUI").GetStateName(0));
		Assert.Contains(Host.sounds, s => s.clip == "CrownWin");
	}

	[Fact]
	public void UnderARivalGivesNoCrown()
	{
		// With only the rival's 100 on the service, the local 3 points leave the player below the
		// rival, so no crown is given.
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
		ChainOfSixAndAPause();
		// Setting 99 makes the coming game over the hundredth game, which the achievement list and
		// the saved 100 below check.
		GameManager.gameSettings.gameCount = 99;
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		Bubble bubble = Object.FindObjectsOfType<Bubble>().First();
		Vector3 point = Camera.main.WorldToScreenPoint(bubble.transform.position);
		// The invariant culture keeps the decimal point in the tap command whatever the machine's
		// locale.
		Play(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", point.x, point.y), "wait 0.1");

		string list = Achievements();
		Assert.Contains("FIVE_TIMES_PLAYED_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("HUNDRED_TIMES_PLAYED_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("BRONZE_CHAIN_ACHIEVEMENT_ID unlocked", list);
		Assert.Contains("COFFEE_BREAK_ACHIEVEMENT_ID locked, 1 steps", list);
		Assert.Contains("BUBBLE_TAP_ACHIEVEMENT_ID locked, 1 steps", list);
		// The moonshine achievement depends on the moon phase, so the expected state is read from
		// the scene's Moon.
		Assert.Contains("MOONSHINE_BUBBLES_ACHIEVEMENT_ID " + (Object.FindObjectOfType<Moon>().isFullMoon ? "unlocked" : "locked"), list);

		Play("click MenuButton", "wait 1");
		string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "savegame.xml"));
		Assert.Contains("<int>100</int>", saved);
	}

	[Fact]
	public void SignedOutNothingIsSent()
	{
		ChainOfSixAndAPause();
		Assert.Equal(1, GameManager.achievements.counts[(int)AchievementName.CoffeeBreak]);
		// Signed out, the view only logs that it would open, with no achievement list after it.
		Assert.EndsWith("would open. ", Achievements());
		Assert.False(Active("LeaderboardsButton"));
	}

	[Fact]
	public void OffAndroidTheGameRunsOnTheDummyServices()
	{
		// The Linux platform makes the game use the dummy services, which sign in on the click and
		// report a hiscore of -1.
		Scenes.Setup(m_folder, 1, RuntimePlatform.LinuxPlayer);
		Start();
		Play("click GooglePlayButton", "wait 0.1");
		Assert.True(ScenePlayServices().isAuthenticated);
		Assert.Equal(-1, ScenePlayServices().hiscore);
		Assert.Equal(60, Application.targetFrameRate);
		NoExceptions();
	}

	[Fact]
	public void BannerShowsOnPauseAndGameOverAndInterstitialsOnPauseAndEveryTwentiethGame()
	{
		Hover();
		// Pausing shows the first interstitial, and the nineteen games set below make the next
		// game over the twentieth, which shows the second.
		Assert.True(AdManager.interstitialLoaded);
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
	public void AnalyticsQueuesHitsAndTheGameSendsThemAsItFadesOut()
	{
		TakeOff();
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 4");
		// The death hit is only queued while the game-over screen is shown.
		Assert.Contains(GameAnalytics.instance.pendingHits, hit => hit.StartsWith("event Game/PlayerDied/None"));
		Assert.False(Logged("GameAnalytics: event Game/PlayerDied"));
		Play("click RetryButton");
		Assert.True(Logged("GameAnalytics: event Game/PlayerDied"));
		// Clicking Retry sends the queued hits as the game fades out, which leaves only the Retry
		// button's own hit in the queue.
		Assert.Equal(new[] { "event Button/Retry/None" }, GameAnalytics.instance.pendingHits);
	}
}
