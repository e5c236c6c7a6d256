/*
 * Pauses the game visually by activating this object, showing a fog backdrop and fading in; hiding
 * fades out, and deactivation waits for OnFadeOutEnd.
 */
using UnityEngine;

[AddComponentMenu("Game/Pause Screen")]
public class PauseScreen : MonoBehaviour
{
    public BackgroundFog m_backgroundFog;

    private Animator m_animator;
    private int FADE_IN_ANIM = Animator.StringToHash("FadeIn");
    private int FADE_OUT_ANIM = Animator.StringToHash("FadeOut");

    public void Show()
    {
        // Activating first also triggers Awake on first use, so m_animator is set before Play.
        gameObject.SetActive(true);

        m_backgroundFog.Show();
        m_animator.Play(FADE_IN_ANIM);
    }

    public void Hide()
    {
        // Skipping an inactive screen avoids replaying the fade-out or hiding the fog twice.
        if (gameObject.activeSelf)
        {
            m_backgroundFog.Hide();
            m_animator.Play(FADE_OUT_ANIM);
        }
    }

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    private void OnFadeOutEnd()
    {
        gameObject.SetActive(false);
    }
}
