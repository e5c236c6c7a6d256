/*
 * Shows a sign-in button for play services: a click plays a sound, starts a login, disables the
 * button and logs an analytics event. Update mirrors the service state each frame, showing an
 * hourglass while a login is in progress, deactivating the whole object once authenticated, and
 * re-enabling the button otherwise.
 */
using UnityEngine;
using game;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
[AddComponentMenu("Game/Google Play Buttom")]
public class GooglePlayButton : MonoBehaviour
{
    public GameObject m_hourGlass;

    #region members

    private Button m_button;

    private PlayServices m_playServices;

    private SfxPlayer m_sfxPlayer;

    private Image m_image;

    #endregion

    #region unity events

    public void OnGooglePlayButtonClicked()
    {
        m_sfxPlayer.Play(SfxId.ButtonClick);
        m_playServices.Login(false);
        m_button.interactable = false;
        if (GameAnalytics.instance != null)
        {
            GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.GooglePlay, GameAnalytics.EventLabel.None, null);
        }
    }

    void Awake()
    {
        m_button = GetComponent<Button>();
        m_image = GetComponent<Image>();
        // Both are found by scene search rather than taken from GameManager.
        m_sfxPlayer = FindObjectOfType<SfxPlayer>();
        m_playServices = FindObjectOfType<PlayServices>();
    }

    void Update()
    {
        if (m_playServices.state == PlayServiceState.InProgress)
        {
            m_hourGlass.SetActive(true);
            m_button.interactable = false;
            m_image.enabled = false;
        }
        else if (m_playServices.isAuthenticated)
        {
            // A deactivated object gets no further Update calls, so the button does not reappear
            // on its own.
            gameObject.SetActive(false);
        }
        else
        {
            m_button.interactable = true;
            m_image.enabled = true;
            m_hourGlass.SetActive(false);
        }
    }

    #endregion

}
