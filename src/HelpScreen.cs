/// <summary>
/// Shows and hides the help overlay together with its thorn, fog and bubble layers. Show activates
/// everything, starts the fade-ins on the screen Animator, on each thorn Animator, on each fog
/// legacy Animation and on the bubble helper, then resets the bubbles. Hide works in two phases.
/// The first call while active starts the fade-outs, bursts the bubbles one after another and arms
/// a one-second timer, and Update then deactivates everything when the timer runs out.
/// </summary>
[UnityEngine.AddComponentMenu("GameUI/Help Screen")]
public class HelpScreen : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject m_thornLayer;
    public UnityEngine.GameObject m_fogLayer;
	public UnityEngine.GameObject m_bubblesHelper;

	/// <summary>
	/// Seconds left in the fade-out. Zero means no fade-out has started, which Hide uses to decide
	/// whether to start one.
	/// </summary>
	private float m_timer;
    private bool m_active = false;

    private int UI_FADEIN_ANIM = UnityEngine.Animator.StringToHash("UI_FadeIn");
	private int UI_FADEOUT_ANIM = UnityEngine.Animator.StringToHash("UI_FadeOut");
	private int THORNS_FADEIN_ANIM = UnityEngine.Animator.StringToHash("Thorns_FadeIn");
	private int THORNS_FADEOUT_ANIM = UnityEngine.Animator.StringToHash("Thorns_FadeOut");
	private int BUBBLE_FADEIN_ANIM = UnityEngine.Animator.StringToHash("Bubble_FadeIn");
	private int BUBBLE_FADEOUT_ANIM = UnityEngine.Animator.StringToHash("Bubble_FadeOut");
	/// <summary>
	/// The fog uses legacy Animation clips, which are played by name rather than by hash.
	/// </summary>
	private string FOG_FADEIN_ANIM = "HelpScreen_Fog_FadeIn";
	private string FOG_FADEOUT_ANIM = "HelpScreen_Fog_FadeOut";

	//
	// MonoBehaviour methods
	//

	public void Show()
	{
        gameObject.SetActive(true);
		m_thornLayer.SetActive(true);
		m_fogLayer.SetActive(true);
		m_bubblesHelper.SetActive(true);

        GetComponent<UnityEngine.Animator>().Play(UI_FADEIN_ANIM);

        UnityEngine.Animator[] animators = m_thornLayer.GetComponentsInChildren<UnityEngine.Animator>();

		foreach (UnityEngine.Animator animator in animators)
		{
            animator.Play(THORNS_FADEIN_ANIM);
		}

        UnityEngine.Animation[] animations = m_fogLayer.GetComponentsInChildren<UnityEngine.Animation>();

		foreach (UnityEngine.Animation animation in animations)
		{
            animation.Play(FOG_FADEIN_ANIM);
		}

		// Passing normalized time 0 restarts the fade-in even if the Animator is already in that
		// state.
		m_bubblesHelper.GetComponent<UnityEngine.Animator>().Play(BUBBLE_FADEIN_ANIM, 0, 0.0f);
		HelpBubble[] helpers = m_bubblesHelper.GetComponentsInChildren<HelpBubble>();

		foreach (HelpBubble helper in helpers)
		{
			helper.Reset();
		}

		m_timer = 0.0f;
        m_active = true;
	}

	public void Hide()
	{
		// A fade-out starts only when the screen is shown and no fade-out is running. Calls made
		// while the timer is positive do nothing.
		if (m_active && m_timer == 0.0f)
		{
	        GetComponent<UnityEngine.Animator>().Play(UI_FADEOUT_ANIM);

            UnityEngine.Animator[] animators = m_thornLayer.GetComponentsInChildren<UnityEngine.Animator>();

			foreach (UnityEngine.Animator animator in animators)
			{
                animator.Play(THORNS_FADEOUT_ANIM);
			}

            UnityEngine.Animation[] animations = m_fogLayer.GetComponentsInChildren<UnityEngine.Animation>();

			foreach (UnityEngine.Animation animation in animations)
			{
                animation.Play(FOG_FADEOUT_ANIM);
			}

			// Bubbles burst at 0.05, 0.15, 0.25 s and so on, in the order GetComponentsInChildren
			// returns them.
			float delay = 0.05f;
			HelpBubble[] helpers = m_bubblesHelper.GetComponentsInChildren<HelpBubble>();

			foreach (HelpBubble helper in helpers)
			{
				helper.Burst(delay);
				delay += 0.1f;
			}

			m_bubblesHelper.GetComponent<UnityEngine.Animator>().Play(BUBBLE_FADEOUT_ANIM, 0, 0.0f);

			// Update deactivates all layers after one second. With this spacing, the eleventh
			// bubble's 1.05 s delay is longer than that.
			m_timer = 1.0f;
		}
		else if (m_timer <= 0.0f)
		{
	        gameObject.SetActive(false);
			m_thornLayer.SetActive(false);
			m_fogLayer.SetActive(false);
			m_bubblesHelper.SetActive(false);
		}
	}

	private void Update()
	{
		if (m_timer > 0.0f)
		{
			m_timer -= UnityEngine.Time.deltaTime;

			if (m_timer <= 0.0f)
			{
		        gameObject.SetActive(false);
				m_thornLayer.SetActive(false);
				m_fogLayer.SetActive(false);
				m_bubblesHelper.SetActive(false);
                // Clearing the flag makes the next Hide take the immediate path until Show is
                // called again.
                m_active = false;
			}
		}
	}

    private void Awake()
    {
		game.Debugger.Assert(m_thornLayer != null);
		game.Debugger.Assert(m_fogLayer != null);
		game.Debugger.Assert(m_bubblesHelper != null);
    }
}
