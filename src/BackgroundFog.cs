using UnityEngine;

/// <summary>
/// The fog behind the credits, pause and result screens. Show activates it and plays "FadeIn";
/// Hide plays "FadeOut" and deactivates it m_fadeOutTime seconds later. The timer runs in unscaled
/// time, since the fog shows while the game is paused.
/// </summary>
[AddComponentMenu("GameUI/Background Fog")]
public class BackgroundFog : MonoBehaviour
{
    public float m_fadeOutTime = 0.5f;

    private readonly int FADE_IN_ANIM = Animator.StringToHash("FadeIn");
    private readonly int FADE_OUT_ANIM = Animator.StringToHash("FadeOut");

    private Animator m_animator;
    private bool m_fadingIn;
    private bool m_fadingOut;
    private float m_timer;

    /// <summary>
    /// True once shown and not hidden since.
    /// </summary>
    public bool isFadingIn
    {
        get { return m_fadingIn; }
    }

    public void Show()
    {
        // Activation comes first: Awake runs only once the object is active.
        gameObject.SetActive(true);

        m_fadingIn = true;
        m_fadingOut = false;
        Play(FADE_IN_ANIM);
    }

    public void Hide()
    {
        // Hidden already or fading out: nothing to do.
        if (!gameObject.activeSelf || m_fadingOut)
        {
            return;
        }

        m_fadingIn = false;
        m_fadingOut = true;
        m_timer = m_fadeOutTime;
        Play(FADE_OUT_ANIM);

        if (m_timer <= 0.0f)
        {
            EndFadeOut();
        }
    }

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (m_fadingOut)
        {
            m_timer -= Time.unscaledDeltaTime;
            if (m_timer <= 0.0f)
            {
                EndFadeOut();
            }
        }
    }

    private void EndFadeOut()
    {
        m_fadingOut = false;
        gameObject.SetActive(false);
    }

    private void Play(int state)
    {
        if (m_animator != null)
        {
            m_animator.Play(state);
        }
    }
}
