// The host's part: small builders that join the game's classes the way the engine's scene and
// prefab assets do. Art and sound are blank placeholders of a size or a length.
using System;
using System.IO;
using game;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
	public const int BubblesLayer = 8;

	public static string dataFolder = Path.Combine(AppContext.BaseDirectory, "Data");

	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A UI element: its position is in screen pixels relative to its parent.
	/// </summary>
	public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 40f, bool active = true)
	{
		GameObject go = Obj(name, parent, x, y, active);
		RectTransform rect = go.AddComponent<RectTransform>();
		rect.localPosition = new Vector3(x, y, 0f);
		rect.sizeDelta = new Vector2(width, height);
		return go;
	}

	public static Text Label(string name, Transform parent, float x, float y, string text, bool active = true)
	{
		Text label = Ui(name, parent, x, y, 300f, 40f, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A text that LocaText fills from the data.
	/// </summary>
	public static Text Loca(string name, Transform parent, float x, float y, TextId id, bool active = true)
	{
		Text label = Label(name, parent, x, y, "", active);
		label.gameObject.AddComponent<LocaText>().m_textId = id;
		return label;
	}

	public static Image Picture(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f, bool active = true)
	{
		Image image = Ui(name, parent, x, y, width, height, active).AddComponent<Image>();
		image.sprite = SpriteOf(name, width, height);
		return image;
	}

	/// <summary>
	/// A button with a label in place of its art; a click calls the listeners in order.
	/// </summary>
	public static Button Btn(string name, Transform parent, float x, float y, string label, params Action[] onClick)
	{
		Image image = Picture(name, parent, x, y, 120f, 60f);
		Button button = image.gameObject.AddComponent<Button>();
		foreach (Action action in onClick)
			button.onClick.AddListener(action);
		Label(name + "Label", image.transform, 0f, 0f, label);
		return button;
	}

	public static Sprite SpriteOf(string name, float width, float height)
	{
		return new Sprite(name, width, height);
	}

	public static SpriteRenderer Art(GameObject go, float width = 1f, float height = 1f, int sortingOrder = 0)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = SpriteOf(go.name, width, height);
		renderer.sortingOrder = sortingOrder;
		return renderer;
	}

	public static Animator Anim(GameObject go, string defaultClip = null)
	{
		Animator animator = go.AddComponent<Animator>();
		if (defaultClip != null)
			Host.SetDefaultClip(animator, defaultClip);
		return animator;
	}

	/// <summary>
	/// A clip with its events, each "Message" (at the clip's end) or "Message@seconds".
	/// </summary>
	public static AnimationClip Clip(Animator animator, string name, float length, string next = null, int layer = 0, params string[] events)
	{
		AnimationClip clip = Host.AddClip(animator, name, length, next, layer);
		foreach (string e in events)
		{
			string[] parts = e.Split('@');
			clip.AddEvent(parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : length, parts[0]);
		}
		return clip;
	}

	public static CircleCollider2D Circle(GameObject go, float radius, bool trigger = true)
	{
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = trigger;
		return collider;
	}

	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = true)
	{
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(width, height);
		collider.isTrigger = trigger;
		return collider;
	}

	public static AudioClip Sound(string name, float length = 0.5f)
	{
		return new AudioClip(name, length);
	}

	public static SoundBank Bank(params string[] clips)
	{
		SoundBank bank = new SoundBank();
		bank.m_clips = Array.ConvertAll(clips, c => Sound(c));
		return bank;
	}

	public static TextAsset Data(string file)
	{
		return new TextAsset(file, File.ReadAllText(Path.Combine(dataFolder, file)));
	}

	// ---- parts that both scenes share ----

	/// <summary>
	/// The localisation prefab: texts and fonts from the data, the device locale beside it.
	/// </summary>
	public static GameObject LocaManagerPrefab()
	{
		GameObject go = Obj("LocaManager");
		LocaManager loca = go.AddComponent<LocaManager>();
		loca.m_defaultLanguage = LanguageId.EnglishUS;
		loca.m_defaultFont = new Font("Text");
		loca.m_textData = Data("Texts.csv");
		loca.m_fontData = Data("Fonts.csv");
		FontId[] ids = (FontId[])Enum.GetValues(typeof(FontId));
		loca.m_fontMapping = Array.ConvertAll(ids, id => new LocaManager.FontMapping { fontId = id, font = new Font(id.ToString()) });
		go.AddComponent<AndroidLocaleHelper>();
		go.AddComponent<LocaLanguageSwitcher>();
		return Host.MarkPrefab(go);
	}

	/// <summary>
	/// The sound manager and the player of the game's effects, as children of the owner.
	/// </summary>
	public static void Sfx(Transform owner)
	{
		Obj("SfxManager", owner).AddComponent<SfxManager>();
		SfxPlayer sfx = Obj("SfxPlayer", owner).AddComponent<SfxPlayer>();
		sfx.m_playerDie = Bank("PlayerDie");
		sfx.m_scoreCount = Bank("ScoreCount");
		sfx.m_buttonClick = Bank("ButtonClick");
		sfx.m_optionsWoosh = Bank("OptionsWoosh");
		sfx.m_itemFireHiss = Bank("ItemFireHiss");
		sfx.m_chainSuccess = Bank("ChainSuccess");
		sfx.m_playerAction = Bank("PlayerAction1", "PlayerAction2");
		sfx.m_bubblePickUp = Bank("BubblePickUp1", "BubblePickUp2", "BubblePickUp3", "BubblePickUp4", "BubblePickUp5");
		sfx.m_bubblePop = Bank("BubblePop");
		sfx.m_frogEyeClap = Bank("FrogEyeClap");
		sfx.m_frogLick = Bank("FrogLick");
		sfx.m_frogSurprise = Bank("FrogSurprise");
		sfx.m_frogCroak = Bank("FrogCroak");
		sfx.m_frogGag = Bank("FrogGag");
		sfx.m_dragonFire = Bank("DragonFire");
		sfx.m_dragonSurprise = Bank("DragonSurprise");
		sfx.m_fishAppear = Bank("FishAppear");
		sfx.m_fishDisappear = Bank("FishDisappear");
		sfx.m_plantOpen = Bank("PlantOpen");
		sfx.m_plantClose = Bank("PlantClose");
		sfx.m_plantEat = Bank("PlantEat");
		sfx.m_waterSplash = Bank("WaterSplash");
		sfx.m_waterTouch = Bank("WaterTouch");
		sfx.m_crownWin = Bank("CrownWin");
		sfx.m_crownLose = Bank("CrownLose");
		sfx.m_hiscore = Bank("Hiscore");
	}

	public static GameObject MaestroObject(Transform parent)
	{
		GameObject go = Obj("Maestro", parent);
		go.AddComponent<Maestro>().m_music = Sound("Music", 120f);
		return go;
	}

	/// <summary>
	/// A full-screen overlay that the owner's ScreenFader fades.
	/// </summary>
	public static void Fader(GameObject owner, Transform canvas)
	{
		Image overlay = Picture("FaderOverlay", canvas, 640f, 400f, 1280f, 800f);
		overlay.enabled = false;
		owner.AddComponent<ScreenFader>().m_overlay = overlay;
	}

	/// <summary>
	/// The ad network and the analytics service, as the scenes carry them.
	/// </summary>
	public static void Services()
	{
		Obj("AdManager").AddComponent<AdManager>();
		Obj("GameAnalytics").AddComponent<GameAnalytics>();
	}

	public static Transform Canvas()
	{
		GameObject canvas = Ui("Canvas", null, 0f, 0f, 1280f, 800f);
		canvas.AddComponent<UnityEngine.UI.Canvas>();
		return canvas.transform;
	}

	/// <summary>
	/// A background fog: fades in and out by its animator.
	/// </summary>
	public static BackgroundFog Fog(string name, Transform parent)
	{
		Image image = Picture(name, parent, 640f, 400f, 1280f, 800f, false);
		Animator animator = Anim(image.gameObject);
		Clip(animator, "FadeIn", 0.5f);
		Clip(animator, "FadeOut", 0.5f);
		return image.gameObject.AddComponent<BackgroundFog>();
	}
}
