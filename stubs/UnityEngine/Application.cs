// Stand-in for the Unity engine's application, time, input, quality, logging and random services.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
	}

	public enum KeyCode { None, Return, Escape, Space }

	public static class Application
	{
		internal static SystemLanguage? s_language;

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath { get; internal set; } = ".";
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.NotReachable;
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// The machine's culture decides, unless the host set a language. Every Chinese culture reports
		/// ChineseSimplified, as a device does; its locale's country tells the variant.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (s_language.HasValue)
					return s_language.Value;
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.Name.StartsWith("zh"))
					return SystemLanguage.ChineseSimplified;
				SystemLanguage language;
				string code = culture.TwoLetterISOLanguageName;
				if (code == "iv")
					return SystemLanguage.English;
				return Enum.TryParse(CultureInfo.GetCultureInfo(code).EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static string loadedLevelName
		{
			get { return Runtime.s_loadedScene; }
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Runtime.s_pendingScene = name;
		}

		public static void Quit()
		{
			Host.quitRequested = true;
			Host.Print("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			// Records and prints the address but opens nothing, unlike Unity, which opens it in
			// the device's browser.
			Host.openedUrls.Add(url);
			Host.Print("OpenURL: " + url);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}

	public static class Input
	{
		internal static bool s_held, s_down;
		internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 can report a press here, unlike Unity, where the right and middle
			// buttons report theirs too.
			return button == 0 && s_down;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_held;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keys.Contains(key);
		}
	}

	public static class QualitySettings
	{
		internal static int s_level;

		public static string[] names { get; internal set; } = { "Low", "High" };
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }

		public static int GetQualityLevel()
		{
			return s_level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The body is empty and unloads nothing, unlike Unity, which frees the assets that no
		/// object references.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	/// <summary>
	/// Writes each line to standard output with its kind; the host keeps them too.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Print("Log: " + message);
		}

		public static void LogWarning(object message)
		{
			Host.Print("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Host.Print("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Host.exceptions.Add(exception);
			Host.Print("Exception: " + exception);
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, unlike Unity, which seeds its
		/// generator differently on each start.
		/// </summary>
		internal static System.Random s_random = new System.Random(0);

		/// <summary>
		/// Both ends included.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)(s_random.Next(0, 1000001) / 1000000.0) * (max - min);
		}

		/// <summary>
		/// The upper end excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}
	}
}
