/*
 * Puts the localized text and font for m_textId onto the UI Text on the same object, once in Start
 * and again whenever textId is assigned. Refresh finds the scene's LocaManager and the Text on
 * first use and caches both.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[AddComponentMenu("Game/Loca Text")]
public class LocaText : MonoBehaviour
{
  public game.TextId m_textId;
  public bool m_applyFont = true;
  public bool m_applyText = true;
  private Text m_text;
  private LocaManager m_locaManager;

  public game.TextId textId
  {
    set
    {
      m_textId = value;
      Refresh();
    }
  }

  public void Refresh()
  {
    if( m_locaManager == null )
    {
      m_locaManager = FindObjectOfType<LocaManager>();
    }

    if( m_text == null )
    {
      m_text = GetComponent<Text>();
    }

    if( m_applyFont )
    {
      m_text.font = m_locaManager.GetFont(m_textId);
    }

    if (m_applyText)
    {
      m_text.text = m_locaManager.GetText(m_textId);
    }
  }

  private void Start()
  {
    Refresh();
  }
}
