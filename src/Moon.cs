/*
 * Works out the moon phase from the local date, then spawns the matching phase prefab as a child
 * at the moon's position and hides the moon's own sprite. CalculateMoonPhase returns a day index
 * from 0 to 29 within the lunar cycle, and isNewMoon and isFullMoon test that index.
 */
using System;
using UnityEngine;

[AddComponentMenu("Game/Moon")]
public class Moon : MonoBehaviour
{
  public GameObject[] m_phasePrefabs;
  private int m_moonPhase = -1;

  public int moonPhase
  {
    get
    {
      return m_moonPhase;
    }
  }

  public bool isNewMoon
  {
    get
    {
      return m_moonPhase == 0;
    }
  }

  public bool isFullMoon
  {
    get
    {
      // Phases 14 to 16 count as full, which gives three full-moon days per cycle.
      return m_moonPhase >= 14 && m_moonPhase <= 16;
    }
  }

  public Vector2 position
  {
    get
    {
      return transform.position;
    }
  }

  public Vector2 size
  {
    get
    {
      return GetComponentInChildren<SpriteRenderer>().bounds.size;
    }
  }

  private void Start()
  {
    DateTime now = DateTime.Now;
    SetMoonPhase(now.Year, now.Month, now.Day);
  }

  private void SetMoonPhase(int year, int month, int day)
  {
    if( m_phasePrefabs != null && m_phasePrefabs.Length > 0 )
    {
      // The clamp keeps the index in 0..29, so m_phasePrefabs needs 30 entries for every phase to
      // load.
      m_moonPhase = Mathf.Clamp(CalculateMoonPhase(year, month, day), 0, 29);
      game.Log.Info("Moon Phase:{0} isNewMoon:{1} isFullMoon:{2}", moonPhase, isNewMoon, isFullMoon);
      GameObject moonPhaseObject = GameObject.Instantiate(m_phasePrefabs[m_moonPhase]) as GameObject;
      if( moonPhaseObject )
      {
        moonPhaseObject.transform.position = transform.position;
        moonPhaseObject.transform.parent = transform;
        var spriteRenderer = GetComponent<SpriteRenderer>();
        // The moon's own sprite is hidden only after a phase object was created, so it stays
        // visible otherwise.
        spriteRenderer.enabled = false;
      }
    }
  }

  /// <summary>
  /// Approximates the moon's age in days from the two-digit year, the month and the day. Example
  /// for 2024-03-15: 24 % 19 = 5; (5*11) % 30 = 25; adding 3 and 15 gives 43; minus 8.3 gives 34.7,
  /// which rounds to 35; 35 % 30 = 5.
  /// </summary>
  private int CalculateMoonPhase(int year, int month, int day)
  {
    float phase = year % 100;
    phase %= 19;
    // Positions above 9 in the 19-year cycle fold to negatives; for example, 15 becomes -4.
    if( phase > 9 )
    {
      phase -= 19;
    }

    phase = ((phase * 11) % 30) + month + day;

    if( month < 3 )
    {
      phase += 2;
    }

    phase -= ((year < 2000) ? 4f : 8.3f);
    phase = Mathf.Floor(phase + 0.5f) % 30;
    
    // C# % keeps the sign, so negative results are shifted up by 30. For example, 2015-01-01 gives
    // -18 and returns 12.
    return (int)(phase < 0 ? phase + 30 : phase);
  }
}
