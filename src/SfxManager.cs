using System.Collections.Generic;
using UnityEngine;

using game;

/// <summary>
/// Plays sound effects on a few AudioSources of its own (children it makes in Awake), at the given
/// volume times the volume setting. A sound with no free source, a null clip or the setting Off
/// plays nothing.
/// </summary>
[AddComponentMenu("Game/Sfx Manager")]
public class SfxManager : MonoBehaviour
{
    /// <summary>
    /// How many sounds can play at once.
    /// </summary>
    public int m_sourceCount = 8;

    private class Channel
    {
        public AudioSource source;
        public Transform transform;
        /// <summary>
        /// Volume asked for, before the setting is applied.
        /// </summary>
        public float volume;
        public bool hasTarget;
        public Transform target;
        public bool isLoop;
        public GameObject loopObject;
        public int loopId;
    }

    private List<Channel> m_channels;
    private Volume m_volumeSetting = Volume.Full;

    public Volume volumeSetting
    {
        get { return m_volumeSetting; }
        set
        {
            m_volumeSetting = value;

            // Sounds already playing follow the new setting.
            if (m_channels != null)
            {
                float factor = volumeFactor;
                for (int i = 0; i < m_channels.Count; ++i)
                {
                    m_channels[i].source.volume = m_channels[i].volume * factor;
                }
            }
        }
    }

    private float volumeFactor
    {
        get
        {
            switch (m_volumeSetting)
            {
                case Volume.Full: return 1.0f;
                case Volume.Half: return 0.5f;
                default: return 0.0f;
            }
        }
    }

    public void Play(AudioClip clip, float volume)
    {
        Channel channel = StartChannel(clip, volume, false);
        if (channel != null)
        {
            channel.transform.position = transform.position;
        }
    }

    /// <summary>
    /// The sound sits at the position.
    /// </summary>
    public void Play(Vector3 position, AudioClip clip, float volume)
    {
        Channel channel = StartChannel(clip, volume, false);
        if (channel != null)
        {
            channel.transform.position = position;
        }
    }

    /// <summary>
    /// The sound follows the target while it plays.
    /// </summary>
    public void Play(Transform target, AudioClip clip, float volume)
    {
        Channel channel = StartChannel(clip, volume, false);
        if (channel != null)
        {
            SetTarget(channel, target);
        }
    }

    /// <summary>
    /// Loops the clip at the object until StopLoop is called with the same object and id, or the
    /// object is destroyed. A loop already running for that key keeps running.
    /// </summary>
    public void StartLoop(GameObject obj, int id, AudioClip clip, float volume)
    {
        if (FindLoop(obj, id) != null)
        {
            return;
        }

        Channel channel = StartChannel(clip, volume, true);
        if (channel != null)
        {
            channel.loopObject = obj;
            channel.loopId = id;
            if (obj != null)
            {
                SetTarget(channel, obj.transform);
            }
        }
    }

    public void StopLoop(GameObject obj, int id)
    {
        Channel channel = FindLoop(obj, id);
        if (channel != null)
        {
            StopChannel(channel);
        }
    }

    private void Awake()
    {
        m_channels = new List<Channel>(m_sourceCount);
        for (int i = 0; i < m_sourceCount; ++i)
        {
            GameObject go = new GameObject("SfxSource");
            Transform t = go.transform;
            t.parent = transform;
            t.localPosition = Vector3.zero;

            Channel channel = new Channel();
            channel.source = go.AddComponent<AudioSource>();
            channel.transform = t;
            m_channels.Add(channel);
        }
    }

    private void LateUpdate()
    {
        for (int i = 0; i < m_channels.Count; ++i)
        {
            Channel channel = m_channels[i];
            if (!channel.hasTarget)
            {
                continue;
            }

            if (channel.target == null)
            {
                // The target was destroyed: its loop ends, a single sound plays on where it is.
                if (channel.isLoop)
                {
                    StopChannel(channel);
                }
                else
                {
                    channel.hasTarget = false;
                }
            }
            else if (channel.isLoop || channel.source.isPlaying)
            {
                channel.transform.position = channel.target.position;
            }
            else
            {
                channel.hasTarget = false;
            }
        }
    }

    private Channel StartChannel(AudioClip clip, float volume, bool loop)
    {
        float factor = volumeFactor;
        if (clip == null || factor <= 0.0f || m_channels == null)
        {
            return null;
        }

        Channel channel = FindFreeChannel();
        if (channel == null)
        {
            return null;
        }

        channel.volume = volume;
        channel.hasTarget = false;
        channel.target = null;
        channel.isLoop = loop;

        AudioSource source = channel.source;
        source.clip = clip;
        source.loop = loop;
        source.volume = volume * factor;
        source.Play();
        return channel;
    }

    private void StopChannel(Channel channel)
    {
        channel.source.Stop();
        channel.source.loop = false;
        channel.isLoop = false;
        channel.loopObject = null;
        channel.hasTarget = false;
        channel.target = null;
    }

    private Channel FindFreeChannel()
    {
        for (int i = 0; i < m_channels.Count; ++i)
        {
            Channel channel = m_channels[i];
            if (!channel.isLoop && !channel.source.isPlaying)
            {
                return channel;
            }
        }
        return null;
    }

    private Channel FindLoop(GameObject obj, int id)
    {
        if (m_channels == null)
        {
            return null;
        }

        for (int i = 0; i < m_channels.Count; ++i)
        {
            Channel channel = m_channels[i];
            if (channel.isLoop && channel.loopId == id && ReferenceEquals(channel.loopObject, obj))
            {
                return channel;
            }
        }
        return null;
    }

    private void SetTarget(Channel channel, Transform target)
    {
        if (target != null)
        {
            channel.hasTarget = true;
            channel.target = target;
            channel.transform.position = target.position;
        }
    }
}
