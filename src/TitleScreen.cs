/*
 * Drives the title screen's Animator for fading and for the options panel's open and close clips.
 * Hide plays FadeOut only if the object is active itself. OnOptionsButtonClicked chooses a clip
 * from the options menu's isOpen value, while OnOpenURL always plays the close clip.
 */
using UnityEngine;

[AddComponentMenu("Game/Title Screen")]
public class TitleScreen : MonoBehaviour
{
    [SerializeField] public OptionsMenu m_optionsMenu;
    Animator m_animator;

    readonly int FADE_IN_ANIM = Animator.StringToHash("FadeIn");
    readonly int FADE_OUT_ANIM = Animator.StringToHash("FadeOut");
    readonly int OPTIONS_OPEN_ANIM = Animator.StringToHash("OptionsOpen");
    readonly int OPTIONS_CLOSE_ANIM = Animator.StringToHash("OptionsClose");

    public void Show()
    {
        m_animator.Play(FADE_IN_ANIM);
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            m_animator.Play(FADE_OUT_ANIM);
        }
    }

    public void OnOptionsButtonClicked()
    {
        // With no options menu assigned, a click plays nothing.
        if (m_optionsMenu != null)
        {
            // isOpen is read at click time; true plays the open clip.
            if (m_optionsMenu.isOpen)
            {
                m_animator.Play(OPTIONS_OPEN_ANIM);
            }
            else
            {
                m_animator.Play(OPTIONS_CLOSE_ANIM);
            }
        }
    }

    public void OnOpenURL()
    {
        m_animator.Play(OPTIONS_CLOSE_ANIM);
    }

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }
}
