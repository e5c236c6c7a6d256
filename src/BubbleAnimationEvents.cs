/*
 * Raises m_endBurst when OnEndBurst is called, if there are subscribers; Bubble subscribes to
 * return itself to its pool.
 */
using UnityEngine;

[AddComponentMenu("Game/Bubble Animation Events")]
public class BubbleAnimationEvents : MonoBehaviour
{
    public delegate void HandleEvent();
    public event HandleEvent m_endBurst;

    public void OnEndBurst()
    {
        if (m_endBurst != null)
            m_endBurst();
    }
}
