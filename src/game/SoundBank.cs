using System;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Clips played one after another: a rising scale for a bubble chain, a variation for other
    /// sounds.
    /// </summary>
    [Serializable]
    public class SoundBank
    {
        public AudioClip[] m_clips;
        public float m_volume = 1.0f;

        // -1 so that a GetNext without a GetFirst also starts at the first clip.
        private int m_index = -1;

        /// <summary>
        /// The first clip, null when the bank is empty; the next GetNext gives the second.
        /// </summary>
        public AudioClip GetFirst()
        {
            m_index = -1;
            return GetNext();
        }

        /// <summary>
        /// The following clip, wrapping round; null when the bank is empty.
        /// </summary>
        public AudioClip GetNext()
        {
            if (m_clips == null || m_clips.Length == 0)
            {
                return null;
            }

            m_index = (m_index + 1) % m_clips.Length;
            return m_clips[m_index];
        }
    }
}
