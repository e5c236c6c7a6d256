/*
 * Runs the expandable options panel of the title menu by playing Animator states by hash, and
 * tracks two flags: whether the panel is open and whether its quality bar is open. ToggleShow
 * opens or closes the panel. The quality button opens the bar, and a timer in Update closes it
 * again. Show and Hide fade the whole menu in and out when MenuState switches screens. The website
 * and social buttons open their links, log analytics and collapse the panel.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Options Menu")]
public class OptionsMenu : MonoBehaviour
{
  public GameObject m_bar;
  public GameObject m_credits;
  public GameObject m_website;
  public GameObject m_facebook;
  public QualityButton m_qualityButton;
  public SoundButton m_sfxButton;
  public SoundButton m_musicButton;
  public Text m_qualityText;
  public float m_qualityBarTime = 3f;
  public string m_germanPrivacyPolicy = "http://studio.example/datenschutzerklaerung";
  public string m_englishPrivacyPolicy = "http://studio.example/privacy-policy";
  public string m_facebookUrl = "https://www.facebook.com/examplegamepage";
  /// <summary>
  /// Hashes of Animator state names, computed once per instance and passed to Animator.Play.
  /// </summary>
  private readonly int OPTIONS_FADE_IN = Animator.StringToHash("OptionsFadeIn");
  private readonly int OPTIONS_FADE_OUT = Animator.StringToHash("OptionsFadeOut");
  private readonly int OPTIONS_APPEAR = Animator.StringToHash("OptionsAppear");
  private readonly int OPTIONS_DISAPPEAR = Animator.StringToHash("OptionsDisappear");
  private readonly int QUALITY_OPEN = Animator.StringToHash("OptionsQualityOpen");
  private readonly int QUALITY_CLOSE = Animator.StringToHash("OptionsQualityClose");
  private readonly int OPTIONS_AND_QUALITY_CLOSE = Animator.StringToHash("OptionsAndQualityClose");
  private readonly int OPTIONS_AND_QUALITY_FADE_OUT = Animator.StringToHash("QualityAndOptionFadeOut");
  private Animator m_animator;
  private QualityManager m_qualityManager;
  private SfxPlayer m_sfxPlayer;
  /// <summary>
  /// Seconds until the quality bar closes by itself; each quality click resets it to
  /// m_qualityBarTime.
  /// </summary>
  private float m_qualityBarTimer;
  private bool m_optionsOpened;
  private bool m_qualityOpened;

  public bool isOpen
  {
    get
    {
      return m_optionsOpened;
    }
  }

  public void Show()
  {
    m_animator.Play(OPTIONS_FADE_IN);
  }

  public void Hide()
  {
    // Uses the combined fade-out when the quality bar is open, so both parts leave together; both
    // flags are then cleared.
    m_animator.Play(m_qualityOpened ? OPTIONS_AND_QUALITY_FADE_OUT : OPTIONS_FADE_OUT);
    m_sfxPlayer.Play(game.SfxId.OptionsWoosh);
    m_optionsOpened = false;
    m_qualityOpened = false;
  }

  /// <summary>
  /// Three cases: when closed, it opens the panel and activates its widgets; when open with the
  /// quality bar, it closes both; when open alone, it plays the disappear animation. The open flag
  /// flips in every case.
  /// </summary>
  public void ToggleShow()
  {
    if( !m_optionsOpened )
    {
      m_animator.Play(OPTIONS_APPEAR);
      m_bar.SetActive(true);
      m_credits.SetActive(true);
      m_website.SetActive(true);
      m_facebook.SetActive(true);
      m_qualityButton.gameObject.SetActive(true);
      m_sfxButton.gameObject.SetActive(true);
      m_musicButton.gameObject.SetActive(true);
    }
    else if( m_qualityOpened )
    {
      m_animator.Play(OPTIONS_AND_QUALITY_CLOSE);
      m_qualityOpened = false;
    }
    else
    {
      m_animator.Play(OPTIONS_DISAPPEAR);
      m_qualityText.enabled = false;
    }

    m_optionsOpened = !m_optionsOpened;

    PlayButtonClickSound();
    m_sfxPlayer.Play(game.SfxId.OptionsWoosh);
  }

  public void OnWebsiteButtonClicked()
  {
    // Only German selects the German policy; every other system language uses the English one.
    switch (Application.systemLanguage)
    {
      case SystemLanguage.German:
        Application.OpenURL(m_germanPrivacyPolicy);
        break;

      case SystemLanguage.English:
      default:
        Application.OpenURL(m_englishPrivacyPolicy);
        break;
    }

    PlayButtonClickSound();
    // Toggles the panel using the current flags, which collapses it when it is open.
    ToggleShow();

    if (GameAnalytics.instance != null)
    {
      GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Website, GameAnalytics.EventLabel.None, null);
    }
  }

  public void OnFacebookButtonClicked()
  {
    Application.OpenURL(m_facebookUrl);
    PlayButtonClickSound();
    ToggleShow();

    if (GameAnalytics.instance != null)
    {
      GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Facebook, GameAnalytics.EventLabel.None, null);
    }
  }

  public void OnQualityButtonClicked()
  {
    if( m_qualityManager != null )
    {
      LocaText locaText = m_qualityText.GetComponent<LocaText>();
      // Assigning textId refreshes the LocaText at once, so the label shows the current quality in
      // the loaded language.
      locaText.textId = m_qualityManager.quality == game.Quality.High ? game.TextId.QualityHigh : game.TextId.QualityLow;
      m_qualityText.enabled = true;
    }

    if( !m_qualityOpened )
    {
      m_animator.Play(QUALITY_OPEN);
      m_qualityOpened = true;
      m_sfxPlayer.Play(game.SfxId.OptionsWoosh);
    }

    // Every click restarts the countdown, keeping the bar open while the player keeps clicking.
    m_qualityBarTimer = m_qualityBarTime;

    if (GameAnalytics.instance != null)
    {
      GameAnalytics.instance.LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Quality, GameAnalytics.EventLabel.None, null);
    }
  }

  public void OnSoundButtonClicked()
  {
    // A sound button click closes an open quality bar and has no other effect here.
    if( m_qualityOpened )
    {
      m_animator.Play(QUALITY_CLOSE);
      m_qualityOpened = false;
      m_sfxPlayer.Play(game.SfxId.QualityWoosh);
    }
  }

  private void PlayButtonClickSound()
  {
    m_sfxPlayer.Play( game.SfxId.ButtonClick );
  }

  /// <summary>
  /// Returns every panel widget to the hidden state that Awake starts with and clears both flags.
  /// </summary>
  private void OnDisappearAnimationEnd()
  {
    m_bar.SetActive(false);
    m_credits.SetActive(false);
    m_website.SetActive(false);
    m_facebook.SetActive(false);
    m_qualityButton.gameObject.SetActive(false);
    m_sfxButton.gameObject.SetActive(false);
    m_musicButton.gameObject.SetActive(false);
    m_qualityText.enabled = false;
    m_optionsOpened = false;
    m_qualityOpened = false;
  }

  private void OnQualityCloseAnimationEnd()
  {
    m_qualityText.enabled = false;
  }

	private void Awake()
  {
    // The panel starts collapsed with all its widgets inactive; ToggleShow activates them.
    // m_qualityManager may be null, which OnQualityButtonClicked checks.
    m_animator = GetComponent<Animator>();
    m_sfxPlayer = FindObjectOfType<SfxPlayer>();
    m_qualityManager = FindObjectOfType<QualityManager>();
    m_bar.SetActive(false);
    m_credits.SetActive(false);
    m_website.SetActive(false);
    m_facebook.SetActive(false);
    m_qualityButton.gameObject.SetActive(false);
    m_sfxButton.gameObject.SetActive(false);
    m_musicButton.gameObject.SetActive(false);
    m_qualityText.enabled = false;
  }

  private void Update()
  {
    if (m_qualityBarTimer > 0)
    {
      // Mathf.Max clamps the timer at zero, so the equality test below fires once per countdown.
      m_qualityBarTimer = Mathf.Max(m_qualityBarTimer - Time.deltaTime, 0);
      if( m_qualityBarTimer == 0 && m_qualityOpened )
      {
        m_animator.Play(QUALITY_CLOSE);
        m_qualityOpened = false;
        m_sfxPlayer.Play(game.SfxId.QualityWoosh);
      }
    }
  }
}
