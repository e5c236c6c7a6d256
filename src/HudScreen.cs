/// <summary>
/// Shows and hides the HUD with fade animations. A fade plays only when the tracked state changes,
/// so repeated Show or Hide calls do not restart it. Hide also hides both energy-bar flashes.
/// OnFadeInAnimationEnd enables the water and fire degradation images.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Hud Screen")]
public class HudScreen : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Image m_waterDegradation;
	public UnityEngine.UI.Image m_fireDegradation;

	public EnergyBarFlash m_waterFlash;
	public EnergyBarFlash m_fireFlash;

	UnityEngine.Animator m_animator;

	enum State
	{
		Visible,
		Hidden
	}

	private State m_state = State.Hidden;

	readonly int ANIM_FADE_IN = UnityEngine.Animator.StringToHash("Hud_FadeIn");
	readonly int ANIM_FADE_OUT = UnityEngine.Animator.StringToHash("Hud_FadeOut");

	//
	// Methods
	//

	public void Show()
    {
        // The object is activated on every call, even when it is already marked Visible.
        gameObject.SetActive(true);

        if (m_state != State.Visible && m_animator != null)
	    {
	        m_animator.Play(ANIM_FADE_IN);
	    }

        m_state = State.Visible;
    }

	public void Hide()
	{
	    if (m_state != State.Hidden && m_animator != null)
	    {
	        m_animator.Play(ANIM_FADE_OUT);
	    }

		m_state = State.Hidden;

		if (m_waterFlash != null)
		{
			m_waterFlash.Hide();
		}
		if (m_fireFlash != null)
		{
			m_fireFlash.Hide();
		}
	}

	public void OnFadeInAnimationEnd()
	{
        m_waterDegradation.enabled = true;
        m_fireDegradation.enabled = true;
	}

    void Awake()
    {
		m_animator = GetComponent<UnityEngine.Animator>();

        // m_state starts as Hidden, so Show runs here only if the state was already Visible when
        // Awake ran.
        if (m_state == State.Visible)
        {
            Show();
        }
    }

}
