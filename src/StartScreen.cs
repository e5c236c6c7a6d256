/*
 * Fades the start screen and its tap-to-start prompt in and out through their own Animators, and
 * enables the help button only while the screen is shown. Show activates both objects and restarts
 * their FadeIn clips. Hide only starts FadeOut clips when active; deactivation and clearing
 * m_active happen in OnFadeOutAnimationEnd.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("GameUI/Start Screen")]
public class StartScreen : MonoBehaviour
{
    [SerializeField] public GameObject m_tapToStart;
    [SerializeField] public ToggleButton m_helpButton;
    private Animator m_animator;
    private bool m_active;
    int FADEIN_ANIM = Animator.StringToHash("FadeIn");
    int FADEOUT_ANIM = Animator.StringToHash("FadeOut");

    public void Show()
    {
        gameObject.SetActive(true);
        // Layer 0 at normalized time 0 restarts the fade from its start even if a clip is
        // mid-play.
        m_animator.Play(FADEIN_ANIM, 0, 0.0f);

        m_helpButton.SetEnabled(true);

        m_tapToStart.SetActive(true);
        m_tapToStart.GetComponent<Animator>().Play(FADEIN_ANIM, 0, 0.0f);
        m_active = true;
    }

    public void Hide()
    {
        // When not active, nothing is fading, so both objects are switched off at once instead.
        if (m_active)
        {
            m_animator.Play(FADEOUT_ANIM, 0, 0.0f);
            m_helpButton.SetEnabled(false);
            m_tapToStart.GetComponent<Animator>().Play(FADEOUT_ANIM, 0, 0.0f);
        }
        else
        {
            gameObject.SetActive(false);
            m_tapToStart.SetActive(false);
            m_active = false;
        }
    }

    void OnFadeOutAnimationEnd()
    {
        gameObject.SetActive(false);
        m_tapToStart.SetActive(false);
        m_active = false;
    }

    void Awake()
    {
        // Show and Hide use this cached Animator, so they must not run before Awake.
        m_animator = GetComponent<Animator>();
    }
}
