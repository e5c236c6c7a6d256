/// <summary>
/// Animates one help-screen bubble that holds a fire or water item. Reset returns both child
/// animators to idle. Burst plays the consume and burst animations with a sound, either at once or
/// after a delay that Update counts down. Awake finds the two animators by the names of the child
/// objects.
/// </summary>
[UnityEngine.AddComponentMenu("Game/Help Bubble")]
public class HelpBubble : UnityEngine.MonoBehaviour
{
	public game.EnergyType m_energyType;

	//
	// Attributes
	//
	UnityEngine.Animator m_bubbleAnimator;
	UnityEngine.Animator m_itemAnimator;

	readonly int IDLE_ANIM = UnityEngine.Animator.StringToHash("Idle");
	readonly int BURST_ANIM = UnityEngine.Animator.StringToHash("Burst");
	readonly int CONSUME_ANIM = UnityEngine.Animator.StringToHash("Consume");

	float m_delay;

	//
	// Methods
	//

	public void Reset()
	{
		m_delay = 0.0f;
		m_bubbleAnimator.Play(IDLE_ANIM);
		m_itemAnimator.Play(IDLE_ANIM);
	}

	public void Burst(float delay = 0.0f)
	{
		// A zero or negative delay bursts now. A positive delay is stored and Update calls
		// Burst(0) when it runs out; for example, 0.15 fires after about 0.15 s of frames.
		if (delay <= 0.0f)
		{
			m_itemAnimator.Play(CONSUME_ANIM);
			m_bubbleAnimator.Play(BURST_ANIM);

			// Fire bubbles play the first-bubble sound, and every other type plays the next-bubble
			// sound.
			if (m_energyType == game.EnergyType.Fire)
			{
				GameManager.sfxPlayer.PlayFirstBubbleSfx();
			}
			else
			{
				GameManager.sfxPlayer.PlayNextBubbleSfx();
			}
		}
		else
		{
			m_delay = delay;
		}
	}

	//
	// MonoBehaviour
	//
	void Awake()
	{
		UnityEngine.Animator[] animators = GetComponentsInChildren<UnityEngine.Animator>();

		foreach (UnityEngine.Animator animator in animators)
		{
			// Matching is by GameObject name. If several children share a name, the last one found
			// wins.
			if (animator.name == "Bubble")
			{
				m_bubbleAnimator = animator;
			}

			if (animator.name == "Fire" ||
				animator.name == "Water")
			{
				m_itemAnimator = animator;
			}
		}
	}

	void Update()
	{
		if (m_delay > 0.0f)
		{
			// Clamping at zero lets the exact equality check below trigger the burst.
			m_delay = UnityEngine.Mathf.Max(0.0f, m_delay - UnityEngine.Time.deltaTime);

			if (m_delay == 0.0f)
			{
				Burst(0.0f);
			}
		}
	}
}
