// The "Game" scene, built in code as the engine's scene and prefab assets would join it.
using System;
using game;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Builds in dependency order. The canvas comes first because every screen panel, fog and the
	/// fader are parented to it. The managers follow because later sections store screens, HUD
	/// parts and the moon into the GameState, ScoreManager and EnergyManager fields created here.
	/// Kit.Obj always makes a new GameObject, so a second call builds a second copy of everything.
	/// </summary>
	public static void Build()
	{
		Transform canvas = Kit.Canvas();
		Kit.Services();

		// balancing and camera
		GameObject balancing = Kit.Obj("Balancing");
		balancing.AddComponent<BarrierBalancing>();
		balancing.AddComponent<BubbleBalancing>();
		balancing.AddComponent<ChainBalancing>();
		balancing.AddComponent<EnergyBalancing>();
		balancing.AddComponent<ParallaxBalancing>();
		balancing.AddComponent<PlayerBalancing>();
		GameObject cameraObject = Kit.Obj("MainCamera");
		cameraObject.tag = "MainCamera";
		// With an orthographic size of 5, the camera shows world y from -5 to 5 around its origin.
		// The zones and parallax layers below are placed against that range.
		cameraObject.AddComponent<Camera>().orthographicSize = 5f;
		cameraObject.AddComponent<PlayerCamera>();

		// the game manager and its managers
		GameObject managerObject = Kit.Obj("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		// Kit.LocaManagerPrefab reads Texts.csv and Fonts.csv from the Data folder beside the
		// program. File.ReadAllText throws if either file is missing, so Build stops here before
		// the rest of the scene exists.
		manager.m_locaManagerPrefab = Kit.LocaManagerPrefab();
		// The maestro is a root object with a 120-second music clip, stored as a prefab on the
		// manager. In the menu scene it stays a plain child of the menu object instead.
		manager.m_maestroPrefab = Host.MarkPrefab(Kit.MaestroObject(null));
		EnergyManager energy = managerObject.AddComponent<EnergyManager>();
		managerObject.AddComponent<GameInput>();
		GameState state = managerObject.AddComponent<GameState>();
		managerObject.AddComponent<ItemManager>();
		ScoreManager score = managerObject.AddComponent<ScoreManager>();
		managerObject.AddComponent<FpsCounter>();
		Kit.Sfx(managerObject.transform);
		// Shifting 1 by Kit.BubblesLayer (8) gives the mask 256. The bubble spawner and each
		// bubble prefab build the same mask from the same constant, and bubbles are put on that
		// layer, so changing the constant keeps all of them in step.
		state.m_bubblesMask = 1 << Kit.BubblesLayer;
		state.m_thermometerTargetOffset = 2f;

		// parallax: metas, layers and particles
		GameObject parallaxObject = Kit.Obj("Parallax");
		Parallax parallax = parallaxObject.AddComponent<Parallax>();
		parallax.m_parallaxScale = 8f;
		parallax.m_parallaxReductionFactor = -0.3f;
		// There are three metas, each a child of Parallax. Index 0 goes to Thorns, Swamp and the
		// manager's player and barrier references, 1 goes to Bushes, and 2 goes to Trees.
		parallax.m_meta = new ParallaxMeta[3];
		for (int i = 0; i < 3; ++i)
			parallax.m_meta[i] = Kit.Obj("ParallaxMeta" + i, parallaxObject.transform).AddComponent<ParallaxMeta>();
		manager.m_playerParallax = parallax.m_meta[0];
		manager.m_barrierParallax = parallax.m_meta[0];
		// Makes one layer object at (0, y) under Parallax, tied to the meta at the given index. It
		// gets two child sprites, named after the layer plus 0 or 1, each 8 wide with the given
		// height and sorting order. Both children sit at the layer's local origin.
		Action<string, int, float, float, int> layer = (name, meta, y, height, order) =>
		{
			ParallaxLayer l = Kit.Obj(name, parallaxObject.transform, 0f, y).AddComponent<ParallaxLayer>();
			l.m_meta = parallax.m_meta[meta];
			l.m_repetitions = 1;
			l.m_set = new Transform[2];
			for (int i = 0; i < 2; ++i)
				l.m_set[i] = Kit.Art(Kit.Obj(name + i, l.transform), 8f, height, order).transform;
		};
		// Trees sits at sorting -10, the lowest here. Thorns at y 4.6 and Swamp at -4.6 lie inside
		// the camera's edges of 5 and -5 and use order 6, one above the player's 5.
		layer("Trees", 2, 0f, 10f, -10);
		layer("Bushes", 1, -3.5f, 2f, -9);
		layer("Thorns", 0, 4.6f, 0.8f, 6);
		layer("Swamp", 0, -4.6f, 0.8f, 6);
		GameObject particles = Kit.Obj("Fireflies", parallaxObject.transform);
		Kit.Art(particles, 16f, 10f, -5);
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParticleLayer>();

		// the player and its exploding frog
		GameObject playerObject = Kit.Obj("Player", null, -6f, -4.5f);
		// The player has no parent, so (-6, -4.5) is its world position.
		playerObject.tag = "Player";
		PlayerControl player = playerObject.AddComponent<PlayerControl>();
		Kit.Art(playerObject, 1.2f, 1.2f, 5);
		Rigidbody2D body = playerObject.AddComponent<Rigidbody2D>();
		body.isKinematic = true;
		body.mass = 0.3f;
		body.gravityScale = 0.6f;
		// Kit.Circle makes a trigger unless told otherwise, and no call in this scene passes
		// false. Every collider here is therefore a trigger.
		Kit.Circle(playerObject, 0.45f);
		Animator playerAnimator = Kit.Anim(playerObject);
		Kit.Clip(playerAnimator, "FireStart", 0.4f, null, 0, "OnLeaveWater@0.1");
		Kit.Clip(playerAnimator, "Eat", 0.6f, null, 0, "OnEatAnimationEnd");
		Kit.Clip(playerAnimator, "Explode", 0.5f, null, 0, "OnExplodeAnimationEnd");
		foreach (string clip in new[] { "Fire", "EatFall", "ExplodeFall", "Splash" })
			Kit.Clip(playerAnimator, clip, 0.5f);
		// The crown starts inactive, 0.6 above the player's centre, at sorting 6 over the player's
		// 5.
		player.m_crown = Kit.Art(Kit.Obj("Crown", playerObject.transform, 0f, 0.6f, false), 0.5f, 0.3f, 6).gameObject;
		GameObject drops = Kit.Obj("Waterdrops", playerObject.transform);
		Kit.Clip(Kit.Anim(drops), "DropWater", 0.5f);
		player.m_waterdrops = drops.AddComponent<Waterdrops>();
		GameObject glow = Kit.Obj("Glow", playerObject.transform);
		glow.AddComponent<AdaptiveLight>().m_glow = Kit.Art(glow, 3f, 3f, 4);
		// The frog root and its four parts start inactive at the world origin. Each part has a
		// default Rigidbody2D, not set kinematic like the player's.
		GameObject frogObject = Kit.Obj("ExplodingFrog", null, 0f, 0f, false);
		ExplodingFrog frog = frogObject.AddComponent<ExplodingFrog>();
		frog.m_parts = new FrogPart[4];
		for (int i = 0; i < 4; ++i)
		{
			// i % 2 picks x and i < 2 picks y. Parts 0 to 3 therefore sit at (-0.3, 0.3), (0.3,
			// 0.3), (-0.3, -0.3) and (0.3, -0.3), the corners of a square.
			GameObject part = Kit.Obj("FrogPart" + i, frogObject.transform, i % 2 == 0 ? -0.3f : 0.3f, i < 2 ? 0.3f : -0.3f, false);
			part.tag = "Frog";
			Kit.Art(part, 0.4f, 0.4f, 5);
			part.AddComponent<Rigidbody2D>();
			Kit.Circle(part, 0.2f);
			frog.m_parts[i] = part.AddComponent<FrogPart>();
		}
		player.m_explodingFrog = frog;

		// spawners with their pools and prefabs
		for (int i = 0; i < 4; ++i)
			Kit.Obj("SpawnPoint" + i, null, 8.5f, -5.5f + 0.5f * i).AddComponent<SpawnPoint>();
		// Spawner puts a GameObjectPool beside each spawner component on a new root object.
		BubbleSpawner bubbleSpawner = Spawner<BubbleSpawner>("BubbleSpawner");
		bubbleSpawner.m_overlapLayerMask = 1 << Kit.BubblesLayer;
		// Select is the array extension at the end of this class. Each info array gets two
		// entries, Fire then Water, each pairing a newly built prefab with its type.
		bubbleSpawner.m_bubbles = new[] { EnergyType.Fire, EnergyType.Water }.Select(t => new BubbleSpawner.BubbleInfo { prefab = BubblePrefab(t), energyType = t });
		ItemSpawner itemSpawner = Spawner<ItemSpawner>("ItemSpawner");
		itemSpawner.m_items = new[] { EnergyType.Fire, EnergyType.Water }.Select(t => new ItemSpawner.ItemInfo { prefab = ItemPrefab(t), energyType = t });
		CollectedItemSpawner collectedSpawner = Spawner<CollectedItemSpawner>("CollectedItemSpawner");
		collectedSpawner.m_collectedItems = new[] { EnergyType.Fire, EnergyType.Water }.Select(t => new CollectedItemSpawner.ItemInfo { prefab = CollectedPrefab(t), energyType = t });
		// The star is built as an active scene object, then marked as the spawner's prefab. Its 1
		// s Appear sends OnAnimationEnd at the end.
		GameObject star = Kit.Obj("ShootingStar");
		Kit.Art(star, 2f, 0.3f, -4);
		Kit.Clip(Kit.Anim(star), "Appear", 1f, null, 0, "OnAnimationEnd");
		star.AddComponent<ShootingStar>();
		Spawner<ShootingStarSpawner>("ShootingStarSpawner").m_prefab = Host.MarkPrefab(star);
		Spawner<SplashSpawner>("SplashSpawner").m_prefab = Host.MarkPrefab(Kit.Art(Kit.Obj("Splash"), 1f, 0.5f, 7).gameObject);
		// BarrierSpawner is added directly, without the pool that Spawner adds.
		Kit.Obj("BarrierSpawner").AddComponent<BarrierSpawner>();

		// zones at the view's edges and the carnivore plants under the thorns
		Kit.Box(Kit.Obj("TopZone", null, 0f, 5.25f), 40f, 0.5f).gameObject.AddComponent<TopZone>();
		// TopZone at y 5.25 and BottomZone at -6.5 lie just outside the camera's -5 to 5 range.
		// Each is 40 wide and 0.5 tall. The collector is a 1 by 10 box at the origin.
		Kit.Box(Kit.Obj("BottomZone", null, 0f, -6.5f), 40f, 0.5f).gameObject.AddComponent<BottomZone>();
		Kit.Box(Kit.Obj("Collector"), 1f, 10f).gameObject.AddComponent<Collector>();
		foreach (float x in new[] { 2f, 8f, 14f })
		{
			// Three plants at x 2, 8 and 14, all at y 4. Each is tagged Barrier and carries
			// ScrollObject, as bubbles and items do.
			GameObject plant = Kit.Obj("Carnivore", null, x, 4f);
			plant.tag = "Barrier";
			plant.AddComponent<Carnivore>();
			plant.AddComponent<ScrollObject>();
			Kit.Circle(plant, 1f);
			Kit.Art(plant, 2f, 2f, 3);
			// Layer 0 gets Idle as its default and a plain 0.5 s Eat. Open runs 0.3 s into the
			// looping OpenIdle, which sends OnOpenIdleAnimationBegin at 0 s. Close returns to Idle
			// and sends OnCloseAnimationEnd at 0.3 s.
			Animator a = Anim(plant, "Idle", "Eat");
			// The extra argument targets animator layer 1, which gets its own default Idle. It
			// also receives the Idle and Spit clips added with layer 1 below.
			Host.SetDefaultClip(a, "Idle", 1);
			Kit.Clip(a, "Idle", 1f, "Idle");
			Kit.Clip(a, "Open", 0.3f, "OpenIdle");
			Kit.Clip(a, "OpenIdle", 1f, "OpenIdle", 0, "OnOpenIdleAnimationBegin@0");
			Kit.Clip(a, "Close", 0.3f, "Idle", 0, "OnCloseAnimationEnd");
			Kit.Clip(a, "Idle", 1f, "Idle", 1);
			Kit.Clip(a, "Spit", 0.5f, "Idle", 1);
		}

		// moon and intro
		GameObject moonObject = Kit.Obj("Moon", null, 5f, 3f);
		Kit.Art(moonObject, 1.5f, 1.5f, -8);
		state.m_moon = moonObject.AddComponent<Moon>();
		// Thirty phase prefabs, MoonPhase0 to MoonPhase29, are each a 1.5 square at sorting -7,
		// one above the moon's -8.
		state.m_moon.m_phasePrefabs = new GameObject[30];
		for (int i = 0; i < 30; ++i)
			state.m_moon.m_phasePrefabs[i] = Host.MarkPrefab(Kit.Art(Kit.Obj("MoonPhase" + i), 1.5f, 1.5f, -7).gameObject);
		state.m_introDragon = Kit.Art(Kit.Obj("IntroDragon", null, -6f, -4f), 1.2f, 1.2f, 5).gameObject;
		state.m_introFrog = Kit.Art(Kit.Obj("IntroFrog", null, -5f, -4f), 1f, 1f, 5).gameObject;
		// The intro object starts inactive at the dragon's position. Its 1.5 s Play fires
		// PlayDragonFire at 0.2 s, PlayFrogCroak at 0.5 s and OnIntroAnimationEnd at 1.5 s.
		// IntroAnimationEvents sits on the same object.
		state.m_introPlay = Kit.Obj("IntroPlay", null, -6f, -4f, false);
		Kit.Clip(Kit.Anim(state.m_introPlay, "Play"), "Play", 1.5f, null, 0, "PlayDragonFire@0.2", "PlayFrogCroak@0.5", "OnIntroAnimationEnd");
		state.m_introAnimationEvents = state.m_introPlay.AddComponent<IntroAnimationEvents>();
		GameObject fish = Kit.Obj("IntroFish", null, 3f, -4.75f);
		Kit.Art(fish, 1f, 1f, 5);
		state.m_introFish = fish.AddComponent<IntroFish>();
		Animator fishAnimator = Kit.Anim(fish);
		Kit.Clip(fishAnimator, "Appear", 0.5f, "Idle", 0, "OnAppearAnimationEnd");
		Kit.Clip(fishAnimator, "Idle", 1f, "Idle", 0, "OnIdleAnimationEnd");
		// Disappear (0.5 s) and Hide (0.3 s) send the same two events, at 0 s and at their end.
		// The two Waves clips go on layer 1.
		Kit.Clip(fishAnimator, "Disappear", 0.5f, null, 0, "OnDisappearAnimationBegin@0", "OnDisappearAnimationEnd");
		Kit.Clip(fishAnimator, "Hide", 0.3f, null, 0, "OnDisappearAnimationBegin@0", "OnDisappearAnimationEnd");
		Kit.Clip(fishAnimator, "Waves.WavesAppear", 0.5f, null, 1);
		Kit.Clip(fishAnimator, "Waves.WavesDisappear", 0.5f, null, 1);
		state.m_swampFish = Kit.Art(Kit.Obj("SwampFish", null, 0f, -4.8f, false), 1f, 0.5f, 5).gameObject.AddComponent<SwampFish>();

		// HUD
		GameObject hud = Panel("HudScreen", "Hud_FadeOut");
		// Panel already gave the HUD a plain 0.5 s Hud_FadeOut. Hud_FadeIn goes on the same
		// animator and sends OnFadeInAnimationEnd at 0.5 s.
		Kit.Clip(hud.GetComponent<Animator>(), "Hud_FadeIn", 0.5f, null, 0, "OnFadeInAnimationEnd");
		HudScreen hudScreen = hud.AddComponent<HudScreen>();
		state.m_hudScreen = hudScreen;
		// Score sits at y 340 and ChainScore at 290. Only Score has m_playSfx set.
		score.m_scoreUI = ScoreLabel("Score", hud.transform, 340f);
		score.m_scoreUI.m_playSfx = true;
		score.m_chainScoreUI = ScoreLabel("ChainScore", hud.transform, 290f);
		state.m_thermometer = Kit.Picture("Thermometer", hud.transform, -580f, 0f, 80f, 760f).GetComponent<RectTransform>();
		ChainRating rating = Kit.Ui("ChainRating", hud.transform, 0f, 200f).AddComponent<ChainRating>();
		// Four rating names. The text and the backdrop below each get three water and three fire
		// clips of 0.5 s, with no default clip.
		rating.m_ratings = new[] { "Good", "Great", "Super", "Royal" };
		Text ratingText = Kit.Label("RatingText", rating.transform, 0f, 0f, "");
		ratingText.gameObject.AddComponent<Outline>();
		Anim(ratingText.gameObject, null, "WaterAppear", "WaterIdle", "WaterDisappear", "FireAppear", "FireIdle", "FireDisappear");
		rating.m_label = ratingText.gameObject.AddComponent<RatingText>();
		Image ratingBackdrop = Kit.Picture("RatingBackdrop", rating.transform, 0f, 0f, 300f, 80f);
		Anim(ratingBackdrop.gameObject, null, "WaterBackdropAppear", "WaterBackdropIdle", "WaterBackdropDisappear", "FireBackdropAppear", "FireBackdropIdle", "FireBackdropDisappear");
		rating.m_backdrop = ratingBackdrop.gameObject.AddComponent<RatingBackdrop>();
		rating.m_backdrop.m_waterBackdrop = Kit.SpriteOf("WaterBackdrop", 300f, 80f);
		rating.m_backdrop.m_fireBackdrop = Kit.SpriteOf("FireBackdrop", 300f, 80f);
		// Three floating scores at y 140, 100 and 60.
		score.m_floatingScores = new FloatingScore[3];
		for (int i = 0; i < 3; ++i)
			score.m_floatingScores[i] = Kit.Label("FloatingScore" + i, hud.transform, 0f, 140f - 40f * i, "").gameObject.AddComponent<FloatingScore>();
		score.m_chainBubbles = new ChainBubble[2];
		// Water takes index 0 at y 180 and fire index 1 at -180. So m_chainBubbles[0] is water,
		// and each indicator sits at twice y, 360 or -360.
		foreach (EnergyType type in new[] { EnergyType.Water, EnergyType.Fire })
		{
			float y = type == EnergyType.Water ? 180f : -180f;
			int index = type == EnergyType.Water ? 0 : 1;
			// Back, flash, front and degradation share one 40 by 340 rect at (-580, y) and are
			// created in that order. Flash and degradation start with their Image disabled.
			Image back = Kit.Picture(type + "EnergyBarBack", hud.transform, -580f, y, 40f, 340f);
			back.gameObject.AddComponent<EnergyBarBack>().m_energyType = type;
			Image flashImage = Kit.Picture(type + "EnergyBarFlash", hud.transform, -580f, y, 40f, 340f);
			flashImage.enabled = false;
			Anim(flashImage.gameObject, null, type + "EnergyFlash");
			EnergyBarFlash flash = flashImage.gameObject.AddComponent<EnergyBarFlash>();
			flash.m_energyType = type;
			EnergyBarFront front = Kit.Picture(type + "EnergyBarFront", hud.transform, -580f, y, 40f, 340f).gameObject.AddComponent<EnergyBarFront>();
			front.m_energyType = type;
			// The front bar keeps the flash built just above, so the flash must exist first.
			front.m_energyBarFlash = flash;
			Image degradation = Kit.Picture(type + "Degradation", hud.transform, -580f, y, 40f, 340f);
			degradation.enabled = false;
			GameObject indicator = Kit.Picture(type + "EnergyIndicator", hud.transform, -580f, y * 2f, 60f, 60f).gameObject;
			Anim(indicator, null, "Flash");
			// The two types differ here only in which HudScreen and EnergyManager fields receive
			// the degradation, flash and indicator.
			if (type == EnergyType.Water)
			{
				hudScreen.m_waterDegradation = degradation;
				hudScreen.m_waterFlash = flash;
				energy.m_waterEnergyIndicator = indicator.AddComponent<EnergyIndicator>();
			}
			else
			{
				hudScreen.m_fireDegradation = degradation;
				hudScreen.m_fireFlash = flash;
				energy.m_fireEnergyIndicator = indicator.AddComponent<EnergyIndicator>();
			}
			// The mover sits at x -500 beside the bars, with a minimum height of 20. The chain
			// bubble is its child, with an indicator 40 above the bubble's centre.
			ChainBubbleMover mover = Kit.Ui(type + "ChainMover", hud.transform, -500f, y, 80f, 340f).AddComponent<ChainBubbleMover>();
			mover.m_energyType = type;
			mover.m_minHeight = 20f;
			GameObject bubbleObject = Kit.Ui(type + "ChainBubble", mover.transform, 0f, 0f, 80f, 80f);
			Animator bubbleAnimator = Anim(bubbleObject, null, "Idle", "Highlight");
			// Idle and Highlight are plain 0.5 s clips. Disappear runs 0.3 s and sends
			// OnDisappearAnimationEnd at its end.
			Kit.Clip(bubbleAnimator, "Disappear", 0.3f, null, 0, "OnDisappearAnimationEnd");
			ChainBubble chainBubble = bubbleObject.AddComponent<ChainBubble>();
			chainBubble.m_energyType = type;
			chainBubble.m_color = type == EnergyType.Water ? Color.blue : Color.red;
			chainBubble.m_fillFront = Kit.Picture("FillFront", bubbleObject.transform, 0f, 0f, 80f, 80f);
			chainBubble.m_fillBack = Kit.Picture("FillBack", bubbleObject.transform, 0f, 0f, 80f, 80f);
			chainBubble.m_backdrop = Kit.Picture("Backdrop", bubbleObject.transform, 0f, 0f, 80f, 80f);
			chainBubble.m_indicator = Kit.Picture("Indicator", bubbleObject.transform, 0f, 40f, 20f, 20f);
			Kit.Label(type + "ChainLabel", bubbleObject.transform, 0f, 0f, "").gameObject.AddComponent<Animation>();
			score.m_chainBubbles[index] = chainBubble;
		}
		score.m_chainRating = rating;
		state.m_pauseButton = Kit.Btn("PauseButton", hud.transform, 560f, 340f, "Pause", state.OnPauseButtonClicked).gameObject;

		// start screen
		GameObject start = Panel("StartScreen", "FadeIn");
		Kit.Clip(start.GetComponent<Animator>(), "FadeOut", 0.5f, null, 0, "OnFadeOutAnimationEnd");
		StartScreen startScreen = start.AddComponent<StartScreen>();
		startScreen.m_tapToStart = Kit.Loca("TapToStart", start.transform, 0f, -200f, TextId.TapToFly).gameObject;
		Anim(startScreen.m_tapToStart, null, "FadeIn", "FadeOut");
		startScreen.m_helpButton = Kit.Btn("HelpButton", start.transform, 560f, -340f, "?", state.OnHelpButtonClicked).gameObject.AddComponent<ToggleButton>();
		state.m_startScreen = startScreen;

		// help screen
		GameObject help = Panel("HelpScreen", "UI_FadeIn", "UI_FadeOut");
		HelpScreen helpScreen = help.AddComponent<HelpScreen>();
		// The thorn strip sits at y 340 and the fog strip at -340, each 1280 wide. Three thorn
		// pictures at x -400, 0 and 400 fill the first strip.
		helpScreen.m_thornLayer = Kit.Ui("ThornLayer", help.transform, 0f, 340f, 1280f, 120f);
		for (int i = 0; i < 3; ++i)
			Anim(Kit.Picture("Thorns" + i, helpScreen.m_thornLayer.transform, -400f + 400f * i, 0f, 400f, 120f).gameObject, null, "Thorns_FadeIn", "Thorns_FadeOut");
		helpScreen.m_fogLayer = Kit.Ui("FogLayer", help.transform, 0f, -340f, 1280f, 120f);
		Kit.Picture("HelpFog", helpScreen.m_fogLayer.transform, 0f, 0f, 1280f, 120f).gameObject.AddComponent<Animation>();
		helpScreen.m_bubblesHelper = Kit.Ui("BubblesHelper", help.transform, 200f, 0f, 400f, 300f);
		Anim(helpScreen.m_bubblesHelper, null, "Bubble_FadeIn", "Bubble_FadeOut");
		foreach (EnergyType type in new[] { EnergyType.Fire, EnergyType.Water })
		{
			// The fire bubble sits at x -100 and water at 100. Each has a bubble picture with Idle
			// and Burst, and an energy picture with Idle and Consume.
			GameObject helpBubble = Kit.Ui(type + "HelpBubble", helpScreen.m_bubblesHelper.transform, type == EnergyType.Fire ? -100f : 100f, 0f, 80f, 80f);
			Anim(Kit.Picture("Bubble", helpBubble.transform, 0f, 0f, 80f, 80f).gameObject, "Idle", "Idle", "Burst");
			Anim(Kit.Picture(type.ToString(), helpBubble.transform, 0f, 0f, 50f, 50f).gameObject, "Idle", "Idle", "Consume");
			helpBubble.AddComponent<HelpBubble>().m_energyType = type;
		}
		Kit.Picture("HelpBubbleSmall", helpScreen.m_bubblesHelper.transform, 0f, 80f, 30f, 30f).gameObject.AddComponent<HelpBubbleSmall>();
		// The help bars reuse the HUD bar rects: water at y 180, fire at -180.
		Kit.Picture("HelpWaterBar", help.transform, -580f, 180f, 40f, 340f).gameObject.AddComponent<HelpEnergyBar>();
		Kit.Picture("HelpFireBar", help.transform, -580f, -180f, 40f, 340f).gameObject.AddComponent<HelpEnergyBar>();
		Kit.Loca("HelpBubblesText", help.transform, 200f, -150f, TextId.HelpBubbles);
		Kit.Loca("HelpWaterText", help.transform, -400f, 180f, TextId.HelpWater);
		Kit.Loca("HelpFireText", help.transform, -400f, -180f, TextId.HelpFire);
		Kit.Loca("HelpSwampText", help.transform, 0f, -280f, TextId.HelpSwamp);
		Kit.Loca("HelpThornsText", help.transform, 0f, 280f, TextId.HelpThorns);
		state.m_helpScreen = helpScreen;

		// pause screen
		GameObject pause = Panel("PauseScreen", "FadeIn");
		Kit.Clip(pause.GetComponent<Animator>(), "FadeOut", 0.5f, null, 0, "OnFadeOutEnd");
		PauseScreen pauseScreen = pause.AddComponent<PauseScreen>();
		// The fog starts inactive and is parented to the canvas, not to the pause panel.
		// Activating or deactivating the panel leaves it alone.
		pauseScreen.m_backgroundFog = Kit.Fog("PauseFog", canvas);
		Kit.Btn("ResumeButton", pause.transform, 0f, 0f, "Resume", state.OnResumeButtonClicked);
		state.m_pauseScreen = pauseScreen;

		// result screen
		GameObject result = Panel("ResultScreen");
		Animator resultAnimator = result.GetComponent<Animator>();
		// Panel passes no clips here, so the animator is bare. FadeIn is named default first, then
		// added with OnFadeInAnimationEnd at 0.5 s.
		Host.SetDefaultClip(resultAnimator, "FadeIn");
		Kit.Clip(resultAnimator, "FadeIn", 0.5f, null, 0, "OnFadeInAnimationEnd");
		ResultScreen resultScreen = result.AddComponent<ResultScreen>();
		resultScreen.m_backgroundFog = Kit.Fog("ResultFog", canvas);
		resultScreen.m_backgroundFogDelay = 0.5f;
		resultScreen.m_hiscoreGraphic = Kit.Picture("HiscoreGraphic", result.transform, 0f, 150f, 400f, 300f);
		resultScreen.m_oldHiscoreBg = Kit.SpriteOf("OldHiscoreBg", 400f, 300f);
		resultScreen.m_newHiscoreBg = Kit.SpriteOf("NewHiscoreBg", 400f, 300f);
		Kit.Loca("ScoreLabel", result.transform, 0f, 280f, TextId.Score);
		// The score, hiscore and total values start as "0" at y 240, 140 and 40, each below its
		// caption at 280, 180 and 80.
		resultScreen.m_score = Kit.Label("ScoreValue", result.transform, 0f, 240f, "0").gameObject;
		Kit.Loca("HiscoreLabel", result.transform, 0f, 180f, TextId.Hiscore);
		GameObject hiscore = Kit.Ui("Hiscore", result.transform, 0f, 140f);
		hiscore.AddComponent<Animation>();
		resultScreen.m_hiscore = hiscore.AddComponent<HighScoreUI>();
		resultScreen.m_hiscore.m_value = Kit.Label("HiscoreValue", hiscore.transform, 0f, 0f, "0");
		Kit.Loca("TotalScoreLabel", result.transform, 0f, 80f, TextId.TotalScore);
		resultScreen.m_totalScore = Kit.Ui("TotalScore", result.transform, 0f, 40f).AddComponent<TotalScoreUI>();
		resultScreen.m_totalScore.m_value = Kit.Label("TotalScoreValue", resultScreen.m_totalScore.transform, 0f, 0f, "0");
		Kit.Loca("Hint", result.transform, 0f, -60f, TextId.Hint01).gameObject.AddComponent<HintTextUI>();
		Image crownImage = Kit.Picture("CrownUI", result.transform, 250f, 250f, 100f, 80f);
		Anim(crownImage.gameObject, null, "Win", "Lose");
		CrownUI crown = crownImage.gameObject.AddComponent<CrownUI>();
		// Two inactive ink leaks sit at x -40 and 40, 50 below the crown. Each is stored into the
		// array inside the Anim call.
		crown.m_inkLeaks = new GameObject[2];
		for (int i = 0; i < 2; ++i)
			Anim(crown.m_inkLeaks[i] = Kit.Picture("InkLeak" + i, crownImage.transform, -40f + 80f * i, -50f, 40f, 40f, false).gameObject, null, "Disappear");
		Button leaderboards = Kit.Btn("LeaderboardsButton", result.transform, -200f, -320f, "Leaderboards", state.OnLeaderboardsButtonClicked);
		Button achievements = Kit.Btn("AchievementsButton", result.transform, 200f, -320f, "Achievements", state.OnAchievementsButtonClicked);
		resultScreen.m_leaderboardButton = leaderboards.gameObject;
		resultScreen.m_achievementButton = achievements.gameObject;
		// The same two buttons are kept twice: as objects by ResultScreen and as Buttons by
		// GameState.
		state.m_leaderboardsButton = leaderboards;
		state.m_achievementsButton = achievements;
		resultScreen.m_menuScreen = Kit.Ui("ResultMenu", result.transform, 0f, -200f, 600f, 100f, false);
		Kit.Btn("RetryButton", resultScreen.m_menuScreen.transform, -150f, 0f, "Retry", state.OnRetryButtonClicked);
		Kit.Btn("MenuButton", resultScreen.m_menuScreen.transform, 150f, 0f, "Menu", state.OnMenuButtonClicked);
		state.m_resultScreen = resultScreen;

		// Added last, the overlay is the canvas's final child, after every panel and fog. It
		// starts disabled, and its ScreenFader sits on the GameManager object.
		Kit.Fader(managerObject, canvas);

		// As a local function it can be called above its declaration, and it captures canvas. It
		// makes an inactive 1280 by 800 panel at (640, 400) with plain 0.5 s clips and no default
		// clip.
		GameObject Panel(string name, params string[] clips)
		{
			GameObject screen = Kit.Ui(name, canvas, 640f, 400f, 1280f, 800f, false);
			Anim(screen, null, clips);
			return screen;
		}
	}

	/// <summary>
	/// The object is created active at the world origin. The pool is added before T, and only T is
	/// returned.
	/// </summary>
	static T Spawner<T>(string name) where T : Component
	{
		GameObject go = Kit.Obj(name);
		go.AddComponent<GameObjectPool>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// An extension on arrays, allowed because GameScene is a static class. Array.ConvertAll
	/// returns a new array of the same length and order, and the lambda adapts the Func to the
	/// Converter delegate.
	/// </summary>
	static TOut[] Select<TIn, TOut>(this TIn[] items, Func<TIn, TOut> map)
	{
		return Array.ConvertAll(items, i => map(i));
	}

	/// <summary>
	/// An animator with its default clip and plain half-second clips without events.
	/// </summary>
	static Animator Anim(GameObject go, string defaultClip, params string[] clips)
	{
		// A null defaultClip leaves the default unset, since Kit.Anim sets it only when it is
		// non-null. Clips are added in the given order, and callers add clips with events to the
		// returned animator afterwards.
		Animator animator = Kit.Anim(go, defaultClip);
		foreach (string clip in clips)
			Kit.Clip(animator, clip, 0.5f);
		return animator;
	}

	static ScoreUI ScoreLabel(string name, Transform parent, float y)
	{
		GameObject go = Kit.Label(name, parent, 0f, y, "0").gameObject;
		Anim(go, null, "Collect");
		return go.AddComponent<ScoreUI>();
	}

	/// <summary>
	/// The root holds Bubble and a 0.35 trigger on the bubbles layer. The shell at sorting 1 draws
	/// over the energy child at 0, and its 0.3 s Burst sends OnEndBurst at the end.
	/// </summary>
	static GameObject BubblePrefab(EnergyType type)
	{
		GameObject go = Kit.Obj(type + "Bubble");
		go.tag = "Bubble";
		go.layer = Kit.BubblesLayer;
		Bubble bubble = go.AddComponent<Bubble>();
		bubble.m_energyType = type;
		bubble.m_bubbleLayerMask = 1 << Kit.BubblesLayer;
		Kit.Circle(go, 0.35f);
		go.AddComponent<ScrollObject>();
		GameObject shell = Kit.Obj("Bubble", go.transform);
		Kit.Art(shell, 0.8f, 0.8f, 1);
		Animator shellAnimator = Anim(shell, "Idle", "Idle");
		Kit.Clip(shellAnimator, "Burst", 0.3f, null, 0, "OnEndBurst");
		shell.AddComponent<BubbleAnimationEvents>();
		GameObject item = Kit.Obj(type.ToString(), go.transform);
		Kit.Art(item, 0.5f, 0.5f, 0);
		Anim(item, "Idle", "Idle", "Consume");
		return Host.MarkPrefab(go);
	}

	/// <summary>
	/// The item root gets a default Rigidbody2D and a 0.25 trigger. Its child at sorting 2 sends
	/// OnConsumeAnimationEnd when its 0.3 s Consume ends.
	/// </summary>
	static GameObject ItemPrefab(EnergyType type)
	{
		GameObject go = Kit.Obj(type + "Item");
		go.tag = "Item";
		go.AddComponent<Item>().m_energyType = type;
		go.AddComponent<Rigidbody2D>();
		Kit.Circle(go, 0.25f);
		go.AddComponent<ScrollObject>();
		GameObject child = Kit.Obj(type.ToString(), go.transform);
		Kit.Art(child, 0.5f, 0.5f, 2);
		Kit.Clip(Anim(child, "Idle", "Idle"), "Consume", 0.3f, null, 0, "OnConsumeAnimationEnd");
		child.AddComponent<ItemAnimationEvents>();
		return Host.MarkPrefab(go);
	}

	static GameObject CollectedPrefab(EnergyType type)
	{
		GameObject go = Kit.Obj("Collected" + type);
		CollectedItem collected = go.AddComponent<CollectedItem>();
		collected.m_energyType = type;
		collected.m_blobPrefabs = new GameObject[3];
		for (int i = 0; i < 3; ++i)
		{
			GameObject blob = Kit.Obj(type + "Blob" + i);
			// Blob i is 0.3 - 0.05 × i square, giving 0.3, 0.25 and 0.2. Each blob is marked as a
			// prefab of its own.
			Kit.Art(blob, 0.3f - 0.05f * i, 0.3f - 0.05f * i, 8);
			blob.AddComponent<EnergyBlob>();
			collected.m_blobPrefabs[i] = Host.MarkPrefab(blob);
		}
		return Host.MarkPrefab(go);
	}
}
