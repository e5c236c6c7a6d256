/*
 * Shows a rating string on a Text label and drives its Animator through appear, idle and disappear
 * states, choosing the water or fire clip of each from the energy type that PlayAppear stores.
 * PlayAppear has to run first, because it records the type and recolours the outlines, and
 * PlayIdle and PlayDisappear reuse that stored type.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[RequireComponent(typeof(Outline))]
[AddComponentMenu("GameUI/Rating Text")]
public class RatingText : MonoBehaviour
{
	public Color m_fireOutline;
	public Color m_waterOutline;

	private Animator m_animator;
	private Text m_label;
	private Outline[] m_outlines;
	/// <summary>
	/// PlayDisappear does nothing while this is Undefined; any value other than Water selects the
	/// fire clips and the fire outline colour.
	/// </summary>
	private game.EnergyType m_type;
	
	private readonly int WATER_APPEAR = Animator.StringToHash("WaterAppear");
	private readonly int WATER_IDLE = Animator.StringToHash("WaterIdle");
	private readonly int WATER_DISAPPEAR = Animator.StringToHash("WaterDisappear");

	private readonly int FIRE_APPEAR = Animator.StringToHash("FireAppear");
	private readonly int FIRE_IDLE = Animator.StringToHash("FireIdle");
	private readonly int FIRE_DISAPPEAR = Animator.StringToHash("FireDisappear");
	
	public void SetRating(string rating)
	{
		m_label.text = rating;
	}

	/// <summary>
	/// Adjust the outline colour and play the appear animation
	/// </summary>
	public void PlayAppear(game.EnergyType type)
	{
		m_type = type;

		int length = m_outlines.Length;
		for(int i = 0; i < length; ++i)
		{
			m_outlines[i].effectColor = m_type == game.EnergyType.Water ? m_waterOutline : m_fireOutline;
		}

		// Playing on layer 0 at normalized time 0 restarts the clip from its beginning even when
		// it is already playing.
		m_animator.Play(m_type == game.EnergyType.Water ? WATER_APPEAR : FIRE_APPEAR, 0, 0);
	}

	/// <summary>
	/// Plays the idle animation selected based on the energy colour
	/// </summary>
	public void PlayIdle()
	{
		m_animator.Play(m_type == game.EnergyType.Water ? WATER_IDLE : FIRE_IDLE, 0, 0);
	}

	/// <summary>
	/// Plays the disappear animation selected based on the energy colour
	/// </summary>
	public void PlayDisappear()
	{
		if(m_type != game.EnergyType.Undefined)
		{
			m_animator.Play(m_type == game.EnergyType.Water ? WATER_DISAPPEAR : FIRE_DISAPPEAR, 0, 0);
		}
	}

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
		// GetComponents collects every Outline on the object, so a second stacked Outline is
		// recoloured too, while RequireComponent only guarantees one.
		m_outlines = GetComponents<Outline>();
		m_label = GetComponent<Text>();
		m_label.text = string.Empty;
	}
}
