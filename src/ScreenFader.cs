using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen overlay (m_overlay) between clear and a colour, in unscaled time so it works
/// while the game is paused. The overlay is hidden while no fade has started and once a fade-in has
/// cleared it.
/// </summary>
[AddComponentMenu("GameUI/Screen Fader")]
public class ScreenFader : MonoBehaviour
{
    public Image m_overlay;

    private Color m_color;
    private float m_fromAlpha;
    private float m_toAlpha;
    private float m_time;
    private float m_hold;
    private float m_elapsed;
    private bool m_fading;
    private Action m_done;

    /// <summary>
    /// The overlay goes from opaque to clear over time seconds, stays hold seconds, then done is
    /// called once.
    /// </summary>
    public void FadeIn(Color color, float time, float hold, Action done)
    {
        Begin(color, 1.0f, 0.0f, time, hold, done);
    }

    /// <summary>
    /// The overlay goes from clear to opaque over time seconds, stays hold seconds, then done is
    /// called once. It stays opaque afterwards.
    /// </summary>
    public void FadeOut(Color color, float time, float hold, Action done)
    {
        Begin(color, 0.0f, 1.0f, time, hold, done);
    }

    private void Awake()
    {
        if (!m_fading)
        {
            m_overlay.enabled = false;
        }
    }

    private void Update()
    {
        if (!m_fading)
        {
            return;
        }

        m_elapsed += Time.unscaledDeltaTime;

        float t = m_time > 0.0f ? Mathf.Clamp01(m_elapsed / m_time) : 1.0f;
        SetAlpha(Mathf.Lerp(m_fromAlpha, m_toAlpha, t));

        if (m_elapsed >= m_time + m_hold)
        {
            Finish();
        }
    }

    private void Begin(Color color, float fromAlpha, float toAlpha, float time, float hold, Action done)
    {
        m_color = color;
        m_fromAlpha = fromAlpha;
        m_toAlpha = toAlpha;
        m_time = time;
        m_hold = hold;
        m_elapsed = 0.0f;
        m_done = done;
        m_fading = true;
        // A fader switched off after its last fade must run again.
        enabled = true;

        m_overlay.enabled = true;
        SetAlpha(fromAlpha);
    }

    private void Finish()
    {
        m_fading = false;
        SetAlpha(m_toAlpha);

        // A clear overlay is hidden so it does not cover the screen.
        if (m_toAlpha <= 0.0f)
        {
            m_overlay.enabled = false;
        }

        Action done = m_done;
        m_done = null;
        if (done != null)
        {
            done();
        }
    }

    private void SetAlpha(float alpha)
    {
        Color color = m_color;
        color.a = alpha;
        m_overlay.color = color;
    }
}
