/*
 * Shows a water or fire backdrop image with matching animations. Awake hides the image. PlayAppear
 * stores the type and enables the image, and PlayIdle and PlayDisappear reuse that stored type, so
 * PlayAppear must come first.
 */
using UnityEngine;
using game;
using UnityEngine.UI;

[AddComponentMenu("GameUI/Rating Backdrop")]
public class RatingBackdrop : MonoBehaviour
{
	#region Animator Handles 
	private readonly int WATER_APPEAR = Animator.StringToHash("WaterBackdropAppear");
	private readonly int WATER_IDLE = Animator.StringToHash("WaterBackdropIdle");
	private readonly int WATER_DISAPPEAR = Animator.StringToHash("WaterBackdropDisappear");
	private readonly int FIRE_APPEAR = Animator.StringToHash("FireBackdropAppear");
	private readonly int FIRE_IDLE = Animator.StringToHash("FireBackdropIdle");
	private readonly int FIRE_DISAPPEAR = Animator.StringToHash("FireBackdropDisappear");
	#endregion

	public Sprite m_waterBackdrop;
	public Sprite m_fireBackdrop;

	private Animator m_animator;
	private Image m_backdrop;

	private EnergyType m_type;

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
		m_backdrop = GetComponent<Image>();
		m_backdrop.enabled = false;
	}

	public void PlayAppear(EnergyType type)
	{
		m_type = type;
		m_backdrop.enabled = true;
		// Every type other than Water gets the fire sprite and the fire animations.
		m_backdrop.sprite = m_type == EnergyType.Water ? m_waterBackdrop : m_fireBackdrop;
		// Layer 0 at normalized time 0 restarts the state from its beginning, even if it is
		// already playing.
		m_animator.Play(m_type == EnergyType.Water ? WATER_APPEAR : FIRE_APPEAR, 0, 0.0f);
	}

	public void PlayIdle()
	{
		m_animator.Play(m_type == EnergyType.Water ? WATER_IDLE : FIRE_IDLE, 0, 0.0f);
	}

	public void PlayDisappear()
	{
		// Nothing plays for Undefined; the image stays enabled either way.
		if (m_type != EnergyType.Undefined)
		{
			m_animator.Play(m_type == EnergyType.Water ? WATER_DISAPPEAR : FIRE_DISAPPEAR, 0, 0.0f);
		}
	}
}
