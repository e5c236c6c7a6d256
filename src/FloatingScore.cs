/*
 * One countdown in m_timer drives the label. Show sets it to m_showTime and enables the Text,
 * Update lowers it and hides the Text at zero, and isFree reads the same timer. Init looks the
 * Text up lazily, so Show works even before Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a won or lost score ("+50", "-50") in the Text on its object for m_showTime seconds; busy
/// until then.
/// </summary>
[AddComponentMenu("GameUI/Floating Score")]
public class FloatingScore : MonoBehaviour
{
    public float m_showTime = 1.0f;

    private Text m_text;
    private float m_timer;

    public bool isFree
    {
        get { return m_timer <= 0.0f; }
    }

    public void Show(int score, bool positive)
    {
        gameObject.SetActive(true);
        Init();

        m_text.text = (positive ? "+" : "-") + score.ToString();
        m_text.enabled = true;
        m_timer = m_showTime;
    }

    private void Awake()
    {
        Init();
        // Only a label with no display pending starts hidden.
        if (isFree)
        {
            m_text.enabled = false;
        }
    }

    private void Update()
    {
        if (m_timer > 0.0f)
        {
            // Scaled time: the countdown stops while the time scale is zero.
            m_timer -= Time.deltaTime;
            if (m_timer <= 0.0f)
            {
                m_text.enabled = false;
            }
        }
    }

    private void Init()
    {
        if (m_text == null)
        {
            m_text = GetComponent<Text>();
        }
    }
}
