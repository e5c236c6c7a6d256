// Help, intro, take-off, flight on energy, and every way to die.
using System.Linq;
using game;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test reaches the game through the GameTest helpers: EnterGame for the intro, or TakeOff for
/// a player already flying after a tap and two seconds. The assertions then read animator states,
/// active object names, the host's recorded sounds and the texts printed by show.
/// </summary>
public class FlightTests : GameTest
{
	/// <summary>
	/// Reads the current state name on layer 0 of the Animator on the object of that name. Find
	/// gives null when no such object is found.
	/// </summary>
	static string State(string objectName)
	{
		return Find<Animator>(objectName).GetStateName(0);
	}

	[Fact]
	public void HelpShowsFirstBurstsItsBubblesOnATapAndGivesWayToTheIntro()
	{
		// Saves a game count of 1 instead of the default 2, and with that count the help screen,
		// thorns, fog and helper bubbles must all be up on entry.
		EnterGame(1);
		Assert.True(Active("HelpScreen") && Active("ThornLayer") && Active("FogLayer") && Active("BubblesHelper"));

		// frames of a quarter second: the help timer lands on 0 exactly
		Host.SetPointer(new Vector2(640f, 400f), true);
		// The pointer is held at 640,400 for one step and released before the next, which makes a
		// single tap. With the three steps that follow, one second passes in all.
		Host.Step(0.25f);
		Host.SetPointer(new Vector2(640f, 400f), false);
		for (int i = 0; i < 3; ++i)
			Host.Step(0.25f);
		Assert.False(Active("HelpScreen"));
		// Any clip whose name starts with BubblePickUp counts, so it does not matter which variant
		// played.
		Assert.Contains(Host.sounds, s => s.clip.StartsWith("BubblePickUp"));
		Assert.Contains("text TapToStart: Tap to fly", Show());

		// Once the help has closed, the help button must reopen it, and a tap plus 1.5 seconds
		// must close it again.
		Play("click HelpButton", "wait 0.5");
		Assert.True(Active("HelpScreen"));
		Play("tap", "wait 1.5");
		Assert.False(Active("HelpScreen"));
		NoExceptions();
	}

	[Fact]
	public void TapStartsTheIntroAndThePlayerTakesOffLeavingTheWater()
	{
		EnterGame();
		// 1.2 seconds into the intro the FishAppear sound is expected. The player's height is
		// noted before the tap so the take-off can be checked later.
		Play("wait 1.2");
		Assert.Contains(Host.sounds, s => s.clip == "FishAppear");
		PlayerControl player = GameManager.playerControl;
		float y = player.position.y;

		// Half a second after the tap, the intro play animation and the swamp fish are up, the
		// dragon intro is gone and the player sprite is still hidden.
		Play("tap", "wait 0.5");
		Assert.True(Active("IntroPlay") && Active("SwampFish"));
		Assert.False(Active("IntroDragon"));
		Assert.False(player.GetComponent<SpriteRenderer>().enabled);

		// 1.7 seconds after the tap the intro must be over: the player is shown above its first
		// height, the water drops are in DropWater and the intro fish is gone.
		Play("wait 1.2");
		Assert.False(Active("IntroPlay"));
		Assert.True(player.GetComponent<SpriteRenderer>().enabled);
		Assert.True(player.position.y > y);
		Assert.Equal("DropWater", State("Waterdrops"));
		Assert.False(Active("IntroFish"));
		NoExceptions();
	}

	[Fact]
	public void EachTapIsAPulseThatCostsEnergyWithRisingForceAndBoundedSpeed()
	{
		// Four rounds each wait half a second, then set the same downward speed of -3 before a
		// tap. This makes the four peaks comparable, so a rise between them can only come from the
		// tap.
		PlayerControl player = TakeOff();
		Energy fire = GameManager.energyManager.fireEnergy, water = GameManager.energyManager.waterEnergy;
		float before = fire.current;
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		float[] peaks = new float[4];
		for (int i = 0; i < 4; ++i)
		{
			Play("wait 0.5");
			body.velocity = new Vector2(0f, -3f);
			Play("tap");
			// The loop body runs before each step, so the velocity is read right after the tap and
			// after one, two and three frames. A fourth step follows the last read.
			for (int frame = 0; frame < 4; ++frame, Host.Step(1f / 60f))
				peaks[i] = Mathf.Max(peaks[i], body.velocity.y);
		}
		// Four taps must take exactly four energy costs from fire (before minus 4 times the cost,
		// to three decimals), and water must end at the same value as fire.
		Assert.Equal(before - 4 * GameManager.energyBalancing.energyCost, fire.current, 3);
		Assert.Equal(fire.current, water.current, 3);
		Assert.True(peaks[1] > peaks[0] && peaks[2] > peaks[1] && peaks[3] > peaks[2]);

		// For one second of frames without a tap, the vertical speed must stay between the dive
		// and climb limits, with 0.01 slack for float error. At the end the player must be
		// falling.
		for (int i = 0; i < 60; ++i)
		{
			Host.Step(1f / 60f);
			Assert.InRange(body.velocity.y, GameManager.playerBalancing.maxDiveSpeed - 0.01f, GameManager.playerBalancing.maxClimbSpeed + 0.01f);
		}
		Assert.True(body.velocity.y < 0f);
	}

	[Fact]
	public void PlayerGlidesToItsPlaceAndTheWorldScrollsUpToItsTarget()
	{
		// Hover makes the body kinematic, so the player keeps its height while the glide along x
		// and the scrolling are measured.
		PlayerControl player = Hover();
		ParallaxMeta near = GameManager.playerParallax;
		float speed = near.scrollSpeed;
		Play("wait 0.5");
		Assert.True(near.scrollSpeed > speed);
		Play("wait 5");
		// Five seconds later the player's x must equal -8 plus 16 times the offset ratio, which
		// maps the ratio onto the span from -8 to 8. For example, a ratio of 0.25 gives -4.
		Assert.Equal(-8f + 16f * GameManager.playerBalancing.offsetRatio, player.position.x, 2);

		// a chain ends while the speed still climbs: the gain adds to the target
		player.PickUpItem(EnergyType.Fire, player.position);
		player.PickUpItem(EnergyType.Water, player.position);
		Play("wait 3");
		Parallax parallax = GameManager.parallax;
		ParallaxBalancing balancing = GameManager.parallaxBalancing;
		// The chain counter plus one is taken as the number of chain ends that raised the target
		// speed, and the test needs at least two.
		int chainBreaks = GameManager.itemManager.chainCounter + 1;
		Assert.True(chainBreaks >= 2);
		// The near speed must equal (initial + breaks × gain) × scale to four decimals. With
		// initial 1, gain 0.5, two breaks and scale 2, that is (1 + 1) × 2 = 4.
		Assert.Equal((balancing.initialScrollSpeed + chainBreaks * balancing.scrollSpeedGain) * parallax.m_parallaxScale, near.scrollSpeed, 4);
		// The direct children of each layer, read through the Transform enumerator, are the nodes
		// whose x moves are compared.
		Transform[] swamp = Find<ParallaxLayer>("Swamp").transform.Cast<Transform>().ToArray();
		Transform[] trees = Find<ParallaxLayer>("Trees").transform.Cast<Transform>().ToArray();
		float[] before = swamp.Concat(trees).Select(t => t.position.x).ToArray();
		Play("wait 0.2");
		// nodes that were not moved to the back have all moved left by the layer's speed
		float[] moved = swamp.Concat(trees).Select((t, i) => before[i] - t.position.x).ToArray();
		// A move of -1 or less means the node's x grew, as it does for a node moved to the back,
		// so those are dropped before each layer's smallest move is taken as its step.
		float swampStep = moved.Take(swamp.Length).Where(d => d > -1f).Min(), treesStep = moved.Skip(swamp.Length).Where(d => d > -1f).Min();
		// In the same 0.2 seconds, the swamp must move more than one and a half times as far as
		// the trees.
		Assert.True(treesStep > 0f && swampStep > 1.5f * treesStep);
	}

	[Fact]
	public void EnergyBarsFollowTheEnergiesAndFlashWhenLow()
	{
		TakeOff();
		Energy fire = GameManager.energyManager.fireEnergy;
		// Fire is set to 50 and then to 5, with 0.1 seconds after each so the bar can catch up. At
		// 5 the front fill must be smaller, and the flash image must be enabled and in
		// FireEnergyFlash.
		fire.current = 50f;
		Play("wait 0.1");
		float full = Find<UnityEngine.UI.Image>("FireEnergyBarFront").fillAmount;
		fire.current = 5f;
		Play("wait 0.1");
		Assert.True(Find<UnityEngine.UI.Image>("FireEnergyBarFront").fillAmount < full);
		Assert.True(Find<UnityEngine.UI.Image>("FireEnergyBarFlash").enabled);
		Assert.Equal("FireEnergyFlash", State("FireEnergyBarFlash"));
	}

	/// <summary>
	/// This is the shared end of every death test. The recorded cause must match, and four seconds
	/// later the result screen with its Retry label must be up with no exception recorded by the
	/// host.
	/// </summary>
	void AssertGameOver(PlayerControl player, CauseOfDeath cause)
	{
		Assert.Equal(cause, player.causeOfDeath);
		Play("wait 4");
		Assert.True(Active("ResultScreen"));
		Assert.Contains("text RetryButtonLabel: Retry", Show());
		NoExceptions();
	}

	[Fact]
	public void FallingIntoTheSwampIsEatenSplashesAndDies()
	{
		PlayerControl player = TakeOff();
		// y -5.9 puts the player at the swamp. Within 0.1 seconds the player animator must be in
		// Eat, and 0.6 seconds later in Splash.
		player.transform.position = new Vector3(player.position.x, -5.9f, 0f);
		Play("wait 0.1");
		Assert.Equal("Eat", State("Player"));
		Play("wait 0.6");
		Assert.Equal("Splash", State("Player"));
		Assert.Contains(Host.sounds, s => s.clip == "WaterSplash");
		AssertGameOver(player, CauseOfDeath.TouchedSwamps);
	}

	[Fact]
	public void ThornsBurstTheFrogWhosePartsSplashAndTheNearestOpenPlantEats()
	{
		PlayerControl player = TakeOff();
		Carnivore plant = Object.FindObjectsOfType<Carnivore>().First();
		// The first plant found is placed right under the player, and the player half a unit above
		// it must make it open. Raising the player to 5.1 must then burst the frog, with the plant
		// eating and the first frog part showing.
		plant.transform.position = new Vector3(player.position.x, 4f, 0f);
		player.transform.position = new Vector3(player.position.x, 4.5f, 0f);
		Play("wait 0.1");
		Assert.True(plant.isOpen);
		player.transform.position = new Vector3(player.position.x, 5.1f, 0f);
		Play("wait 0.1");

		Assert.Equal("Eat", plant.GetComponent<Animator>().GetStateName(0));
		Assert.True(Active("FrogPart0"));
		// The FrogBurst count must be exactly one, so the burst is counted only once.
		Assert.Equal(1, GameManager.achievements.counts[(int)AchievementName.FrogBurst]);
		// Two seconds later the parts must have fallen into the water and gone, with a WaterTouch
		// sound.
		Play("wait 2");
		Assert.False(Active("FrogPart0"));
		Assert.Contains(Host.sounds, s => s.clip == "WaterTouch");
		AssertGameOver(player, CauseOfDeath.TouchedThorns);
	}

	[Fact]
	public void OutOfFireIsEatenFallsAndSplashes()
	{
		PlayerControl player = TakeOff();
		// The player is placed at y 2, well above the swamp. Running out of fire is then followed
		// through Eat, EatFall 0.8 seconds later, and a splash within three more seconds.
		player.transform.position = new Vector3(player.position.x, 2f, 0f);
		GameManager.energyManager.fireEnergy.current = 0f;
		Play("wait 0.1");
		Assert.Equal("Eat", State("Player"));
		Play("wait 0.8");
		Assert.Equal("EatFall", State("Player"));
		Play("wait 3");
		Assert.Contains(Host.sounds, s => s.clip == "WaterSplash");
		AssertGameOver(player, CauseOfDeath.OutOfFire);
	}

	[Fact]
	public void OutOfWaterBursts()
	{
		PlayerControl player = TakeOff();
		// Empty water must make the player explode within 0.1 seconds and leave frog parts, as a
		// thorn death does.
		GameManager.energyManager.waterEnergy.current = 0f;
		Play("wait 0.1");
		Assert.Equal("Explode", State("Player"));
		Assert.True(Active("FrogPart0"));
		AssertGameOver(player, CauseOfDeath.OutOfWater);
	}
}
