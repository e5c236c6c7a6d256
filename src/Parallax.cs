/*
 * Each frame, spreads a base scroll speed over the ParallaxMeta layers so that each later layer
 * scrolls faster than the one before.
 */
using UnityEngine;

[AddComponentMenu("Game/Parallax")]
public class Parallax : MonoBehaviour
{
  public ParallaxMeta[] m_meta;
  public float m_parallaxScale = 1f;
  public float m_parallaxReductionFactor = 1f;

  public float baseScrollSpeed
  {
    // The getter is private, so outside code can only set the speed and only Update reads it.
    private get;
    set;
  }

  void Awake()
  {
    baseScrollSpeed = 0f;
  }

  void Update()
  {
    float scrollSpeed = baseScrollSpeed * m_parallaxScale;
    
    for( int i=0, n=m_meta.Length; i<n; ++i )
    {
      // Layer i gets base * scale * (1 + i * reduction). For example, with base 0.2, scale 1 and
      // reduction 0.5, the layers get 0.2, 0.3 and 0.4.
      float parallaxScrollSpeed = scrollSpeed * (i * m_parallaxReductionFactor + 1f);
      m_meta[i].scrollSpeed = parallaxScrollSpeed;
    }
  }
}
