using UnityEngine;
using UnityEngine.UI;

using game;

/// <summary>
/// The options menu's music or sfx button (m_music tells which). Each click turns the saved volume
/// Full, Half, Off and back to Full, and the Image on this object shows the matching sprite.
/// </summary>
[AddComponentMenu("GameUI/Sound Button")]
public class SoundButton : MonoBehaviour
{
    public bool m_music;
    public Sprite m_volumeFull;
    public Sprite m_volumeHalf;
    public Sprite m_volumeOff;

    private Image m_image;
    private GameSettings m_gameSettings;
    private SfxPlayer m_sfxPlayer;

    public void OnClicked()
    {
        Volume volume = GetVolume();
        switch (volume)
        {
            case Volume.Full: volume = Volume.Half; break;
            case Volume.Half: volume = Volume.Off; break;
            default: volume = Volume.Full; break;
        }

        if (m_music)
        {
            m_gameSettings.musicVolume = volume;
            Maestro maestro = FindObjectOfType<Maestro>();
            if (maestro != null)
            {
                maestro.volumeSetting = volume;
            }
        }
        else
        {
            m_gameSettings.sfxVolume = volume;
            SfxManager sfxManager = FindObjectOfType<SfxManager>();
            if (sfxManager != null)
            {
                sfxManager.volumeSetting = volume;
            }
        }

        UpdateSprite();

        // Played after the change, so turning sfx off is silent.
        if (m_sfxPlayer != null)
        {
            m_sfxPlayer.Play(SfxId.ButtonClick);
        }
    }

    private void Start()
    {
        m_image = GetComponent<Image>();
        m_gameSettings = FindObjectOfType<SavegameManager>().gameSettings;
        m_sfxPlayer = FindObjectOfType<SfxPlayer>();
        UpdateSprite();
    }

    private Volume GetVolume()
    {
        return m_music ? m_gameSettings.musicVolume : m_gameSettings.sfxVolume;
    }

    private void UpdateSprite()
    {
        switch (GetVolume())
        {
            case Volume.Full: m_image.sprite = m_volumeFull; break;
            case Volume.Half: m_image.sprite = m_volumeHalf; break;
            default: m_image.sprite = m_volumeOff; break;
        }
    }
}
