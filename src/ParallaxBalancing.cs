/*
 * Holds scroll speed tuning values set in the inspector (the initial speed, the maximum, the gain
 * and the acceleration) and exposes each one through a read-only property, with no logic of its
 * own.
 */
using UnityEngine;

[AddComponentMenu("Game/Parallax Balancing")]
public class ParallaxBalancing : MonoBehaviour
{
  public float m_initialScrollSpeed = 0.2f;
  public float m_maxScrollSpeed = 1f;
  public float m_scrollSpeedGain = 0.001f;
  public float m_scrollSpeedAcceleration = 0.1f;

  public float initialScrollSpeed
  {
    get
    {
      return m_initialScrollSpeed;
    }
  }

  public float maxScrollSpeed
  {
    get
    {
      return m_maxScrollSpeed;
    }
  }

  public float scrollSpeedGain
  {
    get
    {
      return m_scrollSpeedGain;
    }
  }

  public float scrollSpeedAcceleration
  {
    get
    {
      return m_scrollSpeedAcceleration;
    }
  }
}
