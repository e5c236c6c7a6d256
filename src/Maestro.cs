using UnityEngine;

using game;

/// <summary>
/// Plays the looping music (m_music) on the AudioSource of its object from Start. The object
/// survives scene changes (GameState destroys it before going back to the menu).
/// </summary>
[AddComponentMenu("Game/Maestro")]
public class Maestro : MonoBehaviour
{
    public AudioClip m_music;

    private AudioSource m_source;
    private Volume m_volumeSetting = Volume.Full;
    private bool m_paused;

    /// <summary>
    /// The music's volume: Off 0, Half 0.5, Full 1.
    /// </summary>
    public Volume volumeSetting
    {
        get { return m_volumeSetting; }
        set
        {
            m_volumeSetting = value;
            // Callers may set this before this object's Awake has run.
            source.volume = GetVolume(value);
        }
    }

    public bool paused
    {
        get { return m_paused; }
        set
        {
            m_paused = value;
            if (value)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }
    }

    private AudioSource source
    {
        get
        {
            if (m_source == null)
            {
                m_source = GetComponent<AudioSource>();
                if (m_source == null)
                {
                    m_source = gameObject.AddComponent<AudioSource>();
                }
            }
            return m_source;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        source.volume = GetVolume(m_volumeSetting);
    }

    private void Start()
    {
        AudioSource music = source;
        music.clip = m_music;
        music.loop = true;
        if (m_music != null)
        {
            music.Play();
        }
    }

    private static float GetVolume(Volume volume)
    {
        switch (volume)
        {
            case Volume.Full: return 1.0f;
            case Volume.Half: return 0.5f;
            default: return 0.0f;
        }
    }
}
