/*
 * Toggles between High and Low quality on click and mirrors the choice into the lighting setting.
 * It also swaps the button sprite, plays a click and makes each AdaptiveMaterial found at Start
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using game;

[AddComponentMenu("Game/Quality Button")]
public class QualityButton : MonoBehaviour
{
	public Sprite m_qualityHigh;
	public Sprite m_qualityLow;

	private Image m_image;
	private GameSettings m_gameSettings;
	private SfxPlayer m_sfxPlayer;
	private QualityManager m_qualityManager;
	private AdaptiveMaterial[] m_adaptiveMaterials;
	
	public void OnClicked()
	{
		if (m_qualityManager != null)
		{
			if (m_qualityManager.quality == Quality.High)
			{
				m_qualityManager.quality = Quality.Low;
			}
			else
			{
				m_qualityManager.quality = Quality.High;
			}

			// Lighting follows the quality just set; the materials are updated afterwards, so they
			// see both changes.
			m_gameSettings.lighting = (m_qualityManager.quality == Quality.High);
		}
		UpdateTexture();

		if (m_sfxPlayer != null)
		{
			m_sfxPlayer.Play(SfxId.ButtonClick);
		}

		if (m_adaptiveMaterials != null)
		{
			foreach (AdaptiveMaterial material in m_adaptiveMaterials)
			{
				material.UpdateMaterial();
			}
		}
	}

    private void Start()
    {
        m_image = GetComponent<Image>();
        m_sfxPlayer = FindObjectOfType<SfxPlayer>();
		// These lookups happen only once; materials created later are not refreshed by the button.
		m_qualityManager = FindObjectOfType<QualityManager>();
		m_gameSettings = FindObjectOfType<SavegameManager>().gameSettings;
		m_adaptiveMaterials = FindObjectsOfType<AdaptiveMaterial>();
		UpdateTexture();
    }

	private void UpdateTexture()
	{
		if (m_qualityManager != null)
		{
			// Any quality other than High shows the low sprite.
			m_image.sprite = m_qualityManager.quality == Quality.High ? m_qualityHigh : m_qualityLow;
		}
	}
}
