// The "Menu" scene, built in code as the engine's scene asset would join it.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
	/// <summary>
	/// Shares the canvas, services, localisation, fader and sound setup with the game scene. It
	/// adds a background whose AdaptiveMaterial holds a lit and a plain material.
	/// </summary>
	public static void Build()
	{
		Transform canvas = Kit.Canvas();
		Kit.Services();
		Kit.Obj("GameInput").AddComponent<GameInput>();
		Kit.Obj("QualityManager").AddComponent<QualityManager>();
		AdaptiveMaterial background = Kit.Obj("Background").AddComponent<AdaptiveMaterial>();
		Kit.Art(background.gameObject, 16f, 10f);
		background.m_highMaterial = new Material("BackgroundLit");
		background.m_lowMaterial = new Material("BackgroundPlain");

		GameObject menuObject = Kit.Obj("MenuState");
		MenuState menu = menuObject.AddComponent<MenuState>();
		// As in the game scene, this reads Texts.csv and Fonts.csv and throws if either is
		// missing.
		menu.m_locaManagerPrefab = Kit.LocaManagerPrefab();
		Kit.Fader(menuObject, canvas);
		Kit.Sfx(menuObject.transform);
		// Here the maestro stays a child of the menu object rather than being marked as a prefab.
		Kit.MaestroObject(menuObject.transform);

		GameObject titleObject = Kit.Ui("TitleScreen", canvas, 640f, 400f, 1280f, 800f);
		TitleScreen title = titleObject.AddComponent<TitleScreen>();
		// Four title clips of 0.5 s, with no events and no default clip.
		Animator titleAnimator = Kit.Anim(titleObject);
		foreach (string clip in new[] { "FadeIn", "FadeOut", "OptionsOpen", "OptionsClose" })
			Kit.Clip(titleAnimator, clip, 0.5f);
		Kit.Label("Title", titleObject.transform, 0f, 200f, "Title");
		Kit.Btn("PlayButton", titleObject.transform, 0f, -100f, "Play", menu.OnPlayButtonClicked);
		menu.m_leaderboardButton = Kit.Btn("LeaderboardsButton", titleObject.transform, -200f, -300f, "Leaderboards", menu.OnLeaderboardsButtonClicked).gameObject;
		menu.m_achievementButton = Kit.Btn("AchievementsButton", titleObject.transform, 200f, -300f, "Achievements", menu.OnAchievementsButtonClicked).gameObject;
		// No handler is passed, because GooglePlayButton has to exist before its method can be
		// added as a listener below.
		Button signIn = Kit.Btn("GooglePlayButton", titleObject.transform, 0f, -300f, "Sign in");
		GooglePlayButton googlePlay = signIn.gameObject.AddComponent<GooglePlayButton>();
		googlePlay.m_hourGlass = Kit.Picture("HourGlass", signIn.transform, 0f, 0f, 40f, 40f, false).gameObject;
		signIn.onClick.AddListener(googlePlay.OnGooglePlayButtonClicked);
		menu.m_titleScreen = title;

		GameObject optionsObject = Kit.Ui("OptionsMenu", canvas, 1180f, 720f);
		OptionsMenu options = optionsObject.AddComponent<OptionsMenu>();
		Animator optionsAnimator = Kit.Anim(optionsObject);
		Kit.Clip(optionsAnimator, "OptionsFadeIn", 0.5f);
		Kit.Clip(optionsAnimator, "OptionsAppear", 0.3f);
		Kit.Clip(optionsAnimator, "OptionsQualityOpen", 0.3f);
		// Only QualityClose and the four closing clips below carry events. Each closing clip sends
		// OnDisappearAnimationEnd at its 0.3 s end.
		Kit.Clip(optionsAnimator, "OptionsQualityClose", 0.3f, null, 0, "OnQualityCloseAnimationEnd");
		foreach (string clip in new[] { "OptionsFadeOut", "OptionsDisappear", "OptionsAndQualityClose", "QualityAndOptionFadeOut" })
			Kit.Clip(optionsAnimator, clip, 0.3f, null, 0, "OnDisappearAnimationEnd");
		title.m_optionsMenu = options;
		menu.m_optionsMenu = options;
		// Btn adds listeners in argument order, so options.ToggleShow runs before
		// title.OnOptionsButtonClicked. Website and Facebook likewise run the options handler
		// before title.OnOpenURL.
		Kit.Btn("OptionsButton", optionsObject.transform, 0f, 0f, "Options", options.ToggleShow, title.OnOptionsButtonClicked);
		options.m_bar = Kit.Picture("OptionsBar", optionsObject.transform, 0f, -300f, 120f, 560f).gameObject;
		options.m_credits = Kit.Btn("CreditsButton", optionsObject.transform, 0f, -100f, "Credits", menu.OnCreditsButtonClicked).gameObject;
		options.m_website = Kit.Btn("WebsiteButton", optionsObject.transform, 0f, -180f, "Website", options.OnWebsiteButtonClicked, title.OnOpenURL).gameObject;
		options.m_facebook = Kit.Btn("FacebookButton", optionsObject.transform, 0f, -260f, "Facebook", options.OnFacebookButtonClicked, title.OnOpenURL).gameObject;
		Button qualityButton = Kit.Btn("QualityButton", optionsObject.transform, 0f, -340f, "Quality");
		QualityButton quality = qualityButton.gameObject.AddComponent<QualityButton>();
		quality.m_qualityHigh = Kit.SpriteOf("QualityHigh", 60f, 60f);
		quality.m_qualityLow = Kit.SpriteOf("QualityLow", 60f, 60f);
		// QualityButton's listener is added before OptionsMenu's, so it runs first on each click.
		qualityButton.onClick.AddListener(quality.OnClicked);
		qualityButton.onClick.AddListener(options.OnQualityButtonClicked);
		options.m_qualityButton = quality;
		options.m_sfxButton = SoundButton("SfxButton", optionsObject.transform, -420f, false, options);
		options.m_musicButton = SoundButton("MusicButton", optionsObject.transform, -500f, true, options);
		// The quality text starts on the QualityHigh id.
		options.m_qualityText = Kit.Loca("QualityText", optionsObject.transform, -200f, -340f, game.TextId.QualityHigh);

		GameObject creditsObject = Kit.Ui("CreditsScreen", canvas, 640f, 400f, 1280f, 800f, false);
		CreditsScreen credits = creditsObject.AddComponent<CreditsScreen>();
		creditsObject.AddComponent<ScreenDrag>();
		Animator creditsAnimator = Kit.Anim(creditsObject);
		Kit.Clip(creditsAnimator, "FadeIn", 0.5f);
		Kit.Clip(creditsAnimator, "FadeOut", 0.5f, null, 0, "OnEndFadeOut");
		credits.m_background = Kit.Fog("CreditsFog", canvas);
		// The credits text is 800 by 1200 at y -300. Credits.txt is read here while building, and
		// TheEnd is a child 900 below the text's centre.
		GameObject content = Kit.Ui("CreditsText", creditsObject.transform, 0f, -300f, 800f, 1200f);
		content.AddComponent<Text>();
		content.AddComponent<Credits>().m_credits = Kit.Data("Credits.txt");
		credits.m_credits = content.GetComponent<RectTransform>();
		credits.m_theEnd = Kit.Ui("TheEnd", content.transform, 0f, -900f).GetComponent<RectTransform>();
		Image artwork = Kit.Picture("CreditsArtwork", creditsObject.transform, 400f, 0f, 200f, 200f);
		artwork.enabled = false;
		credits.m_artwork = new[] { artwork };
		Kit.Btn("BackButton", creditsObject.transform, -560f, 340f, "Back", menu.OnCreditsBackButtonClicked);
		menu.m_creditsScreen = credits;
	}

	/// <summary>
	/// The sfx and music buttons differ only in the flag, the label and sprite names such as
	/// "MusicButtonFull". The SoundButton handler is added before the OptionsMenu one.
	/// </summary>
	static SoundButton SoundButton(string name, Transform parent, float y, bool music, OptionsMenu options)
	{
		Button button = Kit.Btn(name, parent, 0f, y, music ? "Music" : "Sfx");
		SoundButton sound = button.gameObject.AddComponent<SoundButton>();
		sound.m_music = music;
		sound.m_volumeFull = Kit.SpriteOf(name + "Full", 60f, 60f);
		sound.m_volumeHalf = Kit.SpriteOf(name + "Half", 60f, 60f);
		sound.m_volumeOff = Kit.SpriteOf(name + "Off", 60f, 60f);
		button.onClick.AddListener(sound.OnClicked);
		button.onClick.AddListener(options.OnSoundButtonClicked);
		return sound;
	}
}
