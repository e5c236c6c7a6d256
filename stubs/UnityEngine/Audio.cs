// Stand-in for the Unity engine's audio: clips are named lengths, sources keep their playing state
// in real time and the host reads which sounds began. Nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		internal float m_time;
		internal bool m_playing;
		internal bool m_paused;

		public bool isPlaying
		{
			get { return m_playing && !m_paused; }
		}

		public void Play()
		{
			if (clip == null)
				return;
			m_time = 0f;
			m_playing = true;
			m_paused = false;
			Host.sounds.Add(new Host.Sound(clip.name, volume));
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		public void Pause()
		{
			m_paused = true;
		}

		public void UnPause()
		{
			m_paused = false;
		}

		internal void Advance(float dt)
		{
			if (!isPlaying)
				return;
			m_time += dt;
			if (m_time >= clip.length)
			{
				if (loop && clip.length > 0f)
					m_time %= clip.length;
				else
					m_playing = false;
			}
		}
	}
}
