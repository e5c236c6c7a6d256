// Stand-in for the Unity engine's Animator and legacy Animation. Nothing is drawn: an animator
// plays named clips of a length, per layer, moves on to the clip that follows, and sends each
// clip's animation events to its object as messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopAll }

	/// <summary>
	/// What the engine's animator controller assets give: a clip's name, length in seconds, the clip
	/// that follows it (itself for a loop, null to stay on the last frame) and its events.
	/// </summary>
	public class AnimationClip
	{
		public string name;
		public float length;
		public string next;
		public int layer;
		public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

		public AnimationClip AddEvent(float time, string message)
		{
			events.Add(new KeyValuePair<float, string>(time, message));
			return this;
		}
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

		internal List<AnimationClip> m_clips = new List<AnimationClip>();
		internal Dictionary<int, string> m_defaults = new Dictionary<int, string>();
		[NonSerialized] internal State[] m_layers = new State[4];

		internal class State
		{
			public int hash;
			public AnimationClip clip;
			public float time;
			public bool fresh;
		}

		/// <summary>
		/// FNV-1a over the name: the same number for the same name in every run.
		/// </summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				int result = (int)hash;
				lock (s_names)
					s_names[result] = name;
				return result;
			}
		}

		internal static string NameOf(int hash)
		{
			string name;
			return s_names.TryGetValue(hash, out name) ? name : hash.ToString();
		}

		/// <summary>
		/// The state that plays on a layer, null when none.
		/// </summary>
		public string GetStateName(int layer)
		{
			State s = m_layers[layer];
			return s == null ? null : NameOf(s.hash);
		}

		public void Play(int stateNameHash)
		{
			Play(stateNameHash, -1, float.NegativeInfinity);
		}

		/// <summary>
		/// An inactive or disabled animator cannot play. Without a time, a state that already plays
		/// goes on; with one, it starts from that point.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (!isActiveAndEnabled || gameObject.m_isPrefab)
				return;
			AnimationClip clip = m_clips.Find(c => StringToHash(c.name) == stateNameHash && (layer < 0 || c.layer == layer));
			if (layer < 0)
				layer = clip != null ? clip.layer : 0;
			State state = m_layers[layer];
			if (state != null && state.hash == stateNameHash && float.IsNegativeInfinity(normalizedTime) && state.clip != null)
				return;
			StartState(layer, stateNameHash, clip, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		void StartState(int layer, int hash, AnimationClip clip, float normalizedTime)
		{
			State state = new State();
			state.hash = hash;
			state.clip = clip;
			state.time = clip != null ? normalizedTime * clip.length : 0f;
			state.fresh = true;
			m_layers[layer] = state;
		}

		void OnEnable()
		{
			foreach (KeyValuePair<int, string> pair in m_defaults)
			{
				if (m_layers[pair.Key] == null)
					StartState(pair.Key, StringToHash(pair.Value), m_clips.Find(c => c.name == pair.Value), 0f);
			}
		}

		void OnDisable()
		{
			m_layers = new State[4];
		}

		/// <summary>
		/// Moves every layer on; events whose time is passed are sent to the object.
		/// </summary>
		internal void Advance(float dt)
		{
			for (int layer = 0; layer < m_layers.Length; ++layer)
			{
				State state = m_layers[layer];
				float remaining = dt;
				for (int guard = 0; state != null && state.clip != null && guard < 8; ++guard)
				{
					AnimationClip clip = state.clip;
					float from = state.time;
					float to = Mathf.Min(from + remaining, clip.length);
					remaining -= to - from;
					state.time = to;
					bool fresh = state.fresh;
					state.fresh = false;
					foreach (KeyValuePair<float, string> e in clip.events.ToArray())
					{
						if ((fresh ? e.Key >= from : e.Key > from) && e.Key <= to)
						{
							gameObject.SendMessage(e.Value);
							if (m_layers[layer] != state || !isActiveAndEnabled)
								break;
						}
					}
					if (m_layers[layer] != state || !isActiveAndEnabled || to < clip.length || clip.next == null)
						break;
					AnimationClip next = m_clips.Find(c => c.name == clip.next && c.layer == clip.layer);
					if (next == null)
						break;
					StartState(layer, StringToHash(next.name), next, 0f);
					state = m_layers[layer];
					if (remaining <= 0f)
						break;
				}
			}
		}
	}

	/// <summary>
	/// The legacy animation component: a clip starts by name; the stand-in animates nothing.
	/// </summary>
	public class Animation : Behaviour
	{
		public bool Play(string animation)
		{
			return true;
		}

		public bool Play(string animation, PlayMode mode)
		{
			return Play(animation);
		}
	}
}
