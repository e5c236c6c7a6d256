// The host's input: runs the player's typed commands on the loaded scenes and prints what the
// screen shows.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
	/// <summary>
	/// Each simulated step advances one sixtieth of a second, the same step Scenes.Start uses for
	/// the first frame.
	/// </summary>
	const float Frame = 1f / 60f;

	readonly TextWriter m_output;
	/// <summary>
	/// Index into Host.sounds of the first entry not yet printed; Show lists only sounds added
	/// since its previous call and moves this forward.
	/// </summary>
	int m_soundsShown;

	public Player(TextWriter output)
	{
		m_output = output;
	}

	public void Run(string line)
	{
		// Runs of spaces are dropped, so "tap  10   20" gives exactly three words.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "wait": Host.Run(Number(words, 1, 1f)); break;
			// Without coordinates the tap lands at the screen centre, 640 400 on the 1280 by 800
			// screen that Scenes.Setup sets.
			case "tap": Tap(new Vector2(Number(words, 1, Screen.width / 2f), Number(words, 2, Screen.height / 2f))); break;
			case "key": Key(words.Length > 1 ? words[1] : ""); break;
			case "click": Click(words.Length > 1 ? words[1] : ""); break;
			case "drag": Drag(new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)), new Vector2(Number(words, 3, 0f), Number(words, 4, 0f)), Number(words, 5, 0.5f)); break;
			case "show": Show(); break;
			// The score is parsed as a float and then truncated, so "12.9" submits 12.
			case "score": Score(words.Length > 1 ? words[1] : "", (long)Number(words, 2, 0f)); break;
			default: m_output.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static float Number(string[] words, int index, float fallback)
	{
		float value;
		// A missing or unparsable word yields the fallback; the invariant culture makes "0.5"
		// parse the same on every locale.
		return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
	}

	void Tap(Vector2 point)
	{
		// Press and release each get their own frame, so code polling for a press and code polling
		// for a release see them in separate updates.
		Host.SetPointer(point, true);
		Host.Step(Frame);
		Host.SetPointer(point, false);
		Host.Step(Frame);
	}

	void Key(string name)
	{
		KeyCode key;
		// Matching ignores case, so "escape" finds KeyCode.Escape.
		if (!Enum.TryParse(name, true, out key))
		{
			m_output.WriteLine("unknown key: " + name);
			return;
		}
		Host.PressKey(key);
		Host.Step(Frame);
	}

	/// <summary>
	/// As a tap on the button: its listeners run if it is active and interactable.
	/// </summary>
	void Click(string name)
	{
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
		{
			// Only the first enabled button with that name is used; FindObjectsOfType returns
			// components on active objects only.
			if (button.name == name && button.enabled)
			{
				if (button.interactable)
					button.onClick.Invoke();
				else
					m_output.WriteLine(name + " is not interactable");
				// A frame passes even when the button refused the click.
				Host.Step(Frame);
				return;
			}
		}
		m_output.WriteLine("no active button " + name);
	}

	void Drag(Vector2 from, Vector2 to, float seconds)
	{
		Host.SetPointer(from, true);
		Host.Step(Frame);
		// A 0.5 second drag moves over about 30 frames; zero or negative seconds still give one
		// move.
		int frames = Mathf.Max(1, (int)(seconds / Frame));
		for (int i = 1; i <= frames; ++i)
		{
			// The fraction runs from 1/frames up to exactly 1, so the last move lands on the
			// target.
			Host.SetPointer(from + (to - from) * ((float)i / frames), true);
			Host.Step(Frame);
		}
		Host.SetPointer(to, false);
		Host.Step(Frame);
	}

	/// <summary>
	/// The service's part: a game of that score by that player, on another device, reaches both
	/// boards, the best score and the total.
	/// </summary>
	static void Score(string playerId, long score)
	{
		PlayGameServices.submitScoreAs(playerId, "SESSION_SCORE_LEADERBOARD_ID", score);
		PlayGameServices.submitScoreAs(playerId, "TOTAL_SCORE_LEADERBOARD_ID", score);
	}

	void Show()
	{
		m_output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			// Newlines become " / " so each text prints on one line.
			if (text.enabled && !string.IsNullOrEmpty(text.text) && !FadedOut(text.transform))
				m_output.WriteLine("  text " + text.name + ": " + text.text.Replace("\n", " / "));
		}
		foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
		{
			// Only partly filled images are listed; a bar at a quarter prints "fill 0.25".
			if (image.enabled && image.fillAmount < 1f && !FadedOut(image.transform))
				m_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  image {0}: fill {1:F2}", image.name, image.fillAmount));
		}
		Camera camera = Camera.main;
		// Screen positions need the main camera; without one, no positions are printed.
		if (camera != null)
		{
			foreach (PlayerControl player in UnityEngine.Object.FindObjectsOfType<PlayerControl>())
				Position("player", camera, player.transform);
			foreach (Bubble bubble in UnityEngine.Object.FindObjectsOfType<Bubble>())
				Position("bubble " + bubble.energyType, camera, bubble.transform);
			foreach (Item item in UnityEngine.Object.FindObjectsOfType<Item>())
				Position("item " + item.energyType, camera, item.transform);
		}
		string sounds = "";
		for (; m_soundsShown < Host.sounds.Count; ++m_soundsShown)
			sounds += " " + Host.sounds[m_soundsShown].clip;
		m_output.WriteLine("  sounds:" + sounds);
	}

	/// <summary>
	/// A screen whose animator plays a fade-out clip is not seen any more, nor an element that
	/// plays its own disappear clip.
	/// </summary>
	static bool FadedOut(Transform transform)
	{
		// Walks from the element up to the root: a FadeOut state on any ancestor hides it, a
		// Disappear state only on the element itself.
		for (Transform t = transform; t != null; t = t.parent)
		{
			Animator animator = t.GetComponent<Animator>();
			// A missing or disabled Animator counts as having no state.
			string state = animator != null && animator.enabled ? animator.GetStateName(0) : null;
			if (state != null && (state.EndsWith("FadeOut") || (t == transform && state.EndsWith("Disappear"))))
				return true;
		}
		return false;
	}

	void Position(string what, Camera camera, Transform transform)
	{
		// The result is in screen pixels, printed rounded to whole numbers.
		Vector3 p = camera.WorldToScreenPoint(transform.position);
		m_output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at {1:F0} {2:F0}", what, p.x, p.y));
	}
}
