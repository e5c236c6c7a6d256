// Stand-in for the Unity engine: the host's side. The calls that the start (example/) and the
// tests make to do the engine's part: scenes, frames, input, prefabs, execution order, animation
// clips, device settings, and what the game did (pages opened, quit, sounds, log lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public struct Sound
		{
			public string clip;
			public float volume;

			public Sound(string clip, float volume)
			{
				this.clip = clip;
				this.volume = volume;
			}
		}

		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<Sound> sounds = new List<Sound>();
		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static bool quitRequested;
		/// <summary>
		/// Where log lines, opened pages and the quit go as they happen; standard output by default.
		/// </summary>
		public static Action<string> output = Console.WriteLine;

		static float s_fixedTime;

		internal static void Print(string line)
		{
			log.Add(line);
			if (output != null)
				output(line);
		}

		public static void RegisterScene(string name, Action builder)
		{
			Runtime.s_scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}

		public static void LoadFirstScene(string name)
		{
			Runtime.LoadScene(name, true);
		}

		/// <summary>
		/// One frame of the given length: Start for new components, the fixed steps that fall due
		/// (physics, then FixedUpdate), Update, animators, audio, LateUpdate, then the end of the
		/// frame (destroys, a pending scene load). Key presses and pointer down/up last one frame.
		/// </summary>
		public static void Step(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.smoothDeltaTime = Time.deltaTime;

			Runtime.StartPass();

			float frameDelta = Time.deltaTime;
			s_fixedTime += frameDelta;
			while (s_fixedTime >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Physics2D.Step(Time.fixedDeltaTime);
				Runtime.Broadcast("FixedUpdate");
			}
			Time.deltaTime = frameDelta;

			Runtime.Broadcast("Update");
			foreach (Animator animator in Runtime.s_components.OfType<Animator>().Where(a => a.m_enabled && Runtime.IsLive(a)).ToList())
				animator.Advance(Time.deltaTime);
			foreach (AudioSource source in Runtime.s_components.OfType<AudioSource>().Where(a => a.m_enabled && Runtime.IsLive(a)).ToList())
				source.Advance(dt);
			Runtime.Broadcast("LateUpdate");

			Runtime.ProcessDestroyQueue();
			if (Runtime.s_pendingScene != null)
			{
				string scene = Runtime.s_pendingScene;
				Runtime.s_pendingScene = null;
				Runtime.LoadScene(scene, false);
			}

			Input.s_down = false;
			Input.s_keys.Clear();
		}

		/// <summary>
		/// Frames at the given rate for the given seconds.
		/// </summary>
		public static void Run(float seconds, int framesPerSecond = 60)
		{
			int frames = Mathf.Max(1, (int)Math.Round(seconds * framesPerSecond));
			for (int i = 0; i < frames && !quitRequested; ++i)
				Step(1f / framesPerSecond);
		}

		/// <summary>
		/// The pointer at a screen pixel, held or not; a press shows for one frame.
		/// </summary>
		public static void SetPointer(Vector2 screenPosition, bool held)
		{
			Input.mousePosition = screenPosition;
			if (held && !Input.s_held)
				Input.s_down = true;
			Input.s_held = held;
		}

		public static void PressKey(KeyCode key)
		{
			Input.s_keys.Add(key);
		}

		/// <summary>
		/// The object becomes a prefab: outside the scene, never found, updated or awoken, kept
		/// across scene loads. Its clones are ordinary live objects.
		/// </summary>
		public static GameObject MarkPrefab(GameObject go)
		{
			Runtime.MarkPrefab(go);
			return go;
		}

		/// <summary>
		/// As the engine's Script Execution Order settings: lower runs first.
		/// </summary>
		public static void SetExecutionOrder(Type type, int order)
		{
			Runtime.s_executionOrder[type] = order;
		}

		public static AnimationClip AddClip(Animator animator, string name, float length, string next = null, int layer = 0)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			clip.next = next;
			clip.layer = layer;
			animator.m_clips.Add(clip);
			return clip;
		}

		/// <summary>
		/// The clip a layer starts with whenever the animator is enabled and active.
		/// </summary>
		public static void SetDefaultClip(Animator animator, string name, int layer = 0)
		{
			animator.m_defaults[layer] = name;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPlatform(RuntimePlatform platform)
		{
			Application.platform = platform;
		}

		public static void SetDataPath(string folder)
		{
			Directory.CreateDirectory(folder);
			Application.persistentDataPath = folder;
		}

		public static void SetLanguage(SystemLanguage? language)
		{
			Application.s_language = language;
		}

		public static void SetQualityNames(params string[] names)
		{
			QualitySettings.names = names;
		}

		public static void SetSeed(int seed)
		{
			Random.s_random = new System.Random(seed);
		}

		/// <summary>
		/// Starts afresh: every object dropped (destroyed with its messages) and the engine's static
		/// state back to its defaults.
		/// </summary>
		public static void Reset()
		{
			Runtime.Reset();
			Physics2D.Reset();
			openedUrls.Clear();
			sounds.Clear();
			log.Clear();
			exceptions.Clear();
			quitRequested = false;
			s_fixedTime = 0f;
			Time.timeScale = 1f;
			Time.deltaTime = Time.unscaledDeltaTime = Time.smoothDeltaTime = 0f;
			Input.s_held = Input.s_down = false;
			Input.s_keys.Clear();
			Input.mousePosition = Vector3.zero;
			QualitySettings.s_level = 0;
			Application.s_language = null;
			SetSeed(0);
		}
	}
}
