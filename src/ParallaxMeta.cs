/*
 * Holds the shared scroll speed. Awake assigns zero through the setter, so the speed starts at
 * m_minScrollSpeed when that is positive.
 */
using UnityEngine;

using game;

[AddComponentMenu("Game/Parallax Meta")]
public class ParallaxMeta : MonoBehaviour
{
    public float m_minScrollSpeed;

    void Awake()
    {
        scrollSpeed = 0.0f;
    }

    private float m_scrollSpeed;
    
    public float scrollSpeed
    {
        get { return m_scrollSpeed; }
        set { m_scrollSpeed = Mathf.Max(value, m_minScrollSpeed);  }
    }
}
