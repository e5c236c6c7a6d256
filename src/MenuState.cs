/*
 * Drives the title menu. Awake initializes the savegame, quality, localization and audio volumes.
 * The menu then switches between the title and credits screens and fades out before loading the
 * game scene. Button handlers, input polling and the credits-end callback request state changes by
 * setting m_nextState, and Update applies them after running the current state's per-frame logic.
 * On destroy, scores from PlayServices are merged into the saved settings and the savegame is
 * written.
 */
using UnityEngine;

[AddComponentMenu("Game/Menu State")]
public class MenuState : MonoBehaviour
{
  public GameObject m_locaManagerPrefab;
  public GameObject m_qualityManagerPrefab;
  public TitleScreen m_titleScreen;
  public CreditsScreen m_creditsScreen;
  public OptionsMenu m_optionsMenu;
  public GameObject m_leaderboardButton;
  public GameObject m_achievementButton;
  public string m_gameSceneName = "Game";
  public Color m_fadeInColor = Color.black;
  public Color m_fadeOutColor = Color.black;
  public float m_fadeInTime = 0.5f;
  public float m_fadeOutTime = 0.5f;

  private enum State
  {
    Undefined,
    Title,
    Credits
  }

  private GameInput m_gameInput;
  private PlayServices m_playServices;
  private SfxPlayer m_sfxPlayer;
  private SavegameManager m_savegameManager;
  private string m_targetSceneName;
  /// <summary>
  /// Undefined is only the start value. Awake sets m_nextState to Title, so the first Update shows
  /// the title screen and the options menu.
  /// </summary>
  private State m_state = State.Undefined;
  private State m_nextState = State.Undefined;

  #region Events

  public void OnPlayButtonClicked()
  {
    // Pressing play only starts the fade; LoadGameScene runs later as the fade-out callback.
    FadeOut(m_gameSceneName);
    PlayButtonClickSound();
    LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Play);
  }

  public void OnCreditsButtonClicked()
  {
    PlayButtonClickSound();
    m_nextState = State.Credits;
    LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Credits);
  }

  public void OnCreditsBackButtonClicked()
  {
    PlayButtonClickSound();
    m_nextState = State.Title;
  }

  public void OnLeaderboardsButtonClicked()
  {
    PlayButtonClickSound();
    m_playServices.ShowLeaderBoards();
    LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Leaderboards, GameAnalytics.EventLabel.Title);
  }

  public void OnAchievementsButtonClicked()
  {
    PlayButtonClickSound();
    m_playServices.ShowAchievements();
    LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Achievements, GameAnalytics.EventLabel.Title);
  }

  #endregion

  private void Awake()
  {

    // The savegame must load first, because the quality setting and the sfx and music volumes
    // below read m_savegameManager.gameSettings.
    InitializeSavegame();
    InitializeQualitySettings();
    InitializeLocaManager();

    m_gameInput     = FindObjectOfType<GameInput>();
    m_sfxPlayer     = GetComponentInChildren<SfxPlayer>();
    SfxManager sfxManager = GetComponentInChildren<SfxManager>();
    sfxManager.volumeSetting = m_savegameManager.gameSettings.sfxVolume;
    Maestro maestro = GetComponentInChildren<Maestro>();
    maestro.volumeSetting = m_savegameManager.gameSettings.musicVolume;
    m_playServices  = game.GameHelper.AcquireComponent<PlayServices>(this);
    // Both buttons start hidden; UpdateTitleState shows them once PlayServices reports
    // authentication.
    m_leaderboardButton.SetActive(false);
    m_achievementButton.SetActive(false);
    m_nextState = State.Title;

    // Removed again in OnDestroy.
    m_creditsScreen.AddCreditsEndCallback(OnCreditsEnd);
  }

  private void Start()
  {
    // OnDestroy sets autoLogin after a successful authentication, so later visits to the menu log
    // in automatically.
    if (m_savegameManager.gameSettings.autoLogin)
    {
      m_playServices.Login(true);
    }

    if (GameAnalytics.instance != null)
    {
      GameAnalytics.instance.LogScreen(GameAnalytics.ScreenType.Title, null);
    }

    AdManager adManager = GameObject.FindObjectOfType<AdManager>();
    if( adManager != null )
    {
      adManager.LoadInterstitial();
    }
  }

  private void OnDestroy()
  {
    // Saved scores only rise: each saved value takes the PlayServices value when that value is
    // higher.
    if( m_playServices.isAuthenticated )
    {
      // update savegame
      game.GameSettings settings = m_savegameManager.gameSettings;
      if( !settings.autoLogin ) settings.autoLogin = true;
      if( m_playServices.hiscore > settings.hiscore ) settings.hiscore = m_playServices.hiscore;
      if( m_playServices.totalScore > settings.totalScore ) settings.totalScore = m_playServices.totalScore;
    }

    m_creditsScreen.RemoveCreditsEndCallback(OnCreditsEnd);
    m_savegameManager.Save();
  }

  private void Update()
  {
    switch (m_state)
    {
      case State.Title:   UpdateTitleState(); break;
      case State.Credits: UpdateCreditsState(); break;
    }

    // Transitions requested during this frame's update, such as escape on the credits screen, are
    // applied at the end of the same frame.
    if (m_nextState != m_state)
    {
      SwitchToNextState(m_nextState);
    }
  }

  private void OnLevelWasLoaded(int level)
  {
    // Runs after a scene load and fades in with the same ScreenFader that FadeOut uses.
    FadeIn();
  }

  private void InitializeSavegame()
  {
    m_savegameManager = game.GameHelper.AcquireComponent<SavegameManager>(this);
    m_savegameManager.Load();
  }

  private void InitializeQualitySettings()
  {
    QualityManager qualityManager = FindObjectOfType<QualityManager>();
    // The assert requires a QualityManager to exist already; the next line dereferences it.
    game.Debugger.Assert(qualityManager != null);
    // The saved lighting flag maps to High when set, Low otherwise.
    qualityManager.quality = m_savegameManager.gameSettings.lighting ? game.Quality.High : game.Quality.Low;
  }

  private void InitializeLocaManager()
  {
    // A LocaManager already in the scene is reused; otherwise the prefab is instantiated here.
    if (FindObjectOfType<LocaManager>() == null)
    {
      GameObject go = Instantiate(m_locaManagerPrefab) as GameObject;
      go.transform.parent = transform;
    }
  }

  private void LoadGameScene()
  {
    // Nothing loads when no target name was stored; FadeOut stores one only when a ScreenFader is
    // present.
    if (!string.IsNullOrEmpty(m_targetSceneName))
    {
      Application.LoadLevel(m_targetSceneName);
    }
  }

  private void SwitchToNextState(State nextState)
  {
    // Only Title and Credits change which screens are shown, but m_state takes any value passed
    // in.
    switch (nextState)
    {
      case State.Title:
        m_titleScreen.Show();
        m_optionsMenu.Show();
        m_creditsScreen.Hide();
        break;

      case State.Credits:
        m_titleScreen.Hide();
        m_optionsMenu.Hide();
        m_creditsScreen.Show();
        break;
    }

    m_state = nextState;
  }

  private void UpdateTitleState()
  {
    // Escape quits from the title screen; otherwise the play key acts like the play button.
    if( m_gameInput.escapeKeyDown )
    {
      Application.Quit();
    }
    else if( m_gameInput.playKeyDown )
    {
      OnPlayButtonClicked();
    }

    // Checked every frame, so the two buttons follow login and logout without an event.
    if( m_playServices.isAuthenticated )
    {
      m_achievementButton.SetActive(true);
      m_leaderboardButton.SetActive(true);
    }
    else
    {
      m_achievementButton.SetActive(false);
      m_leaderboardButton.SetActive(false);
    }
  }

  private void UpdateCreditsState()
  {
    if (m_gameInput.escapeKeyDown)
    {
      OnCreditsBackButtonClicked();
    }
  }

  private void FadeIn()
  {
    ScreenFader screenFader = GetComponent<ScreenFader>();
    if (screenFader != null)
    {
      screenFader.FadeIn(m_fadeInColor, m_fadeInTime, 0, OnFadeInComplete);
    }
  }

  private void FadeOut(string targetSceneName)
  {
    ScreenFader screenFader = GetComponent<ScreenFader>();
    if (screenFader != null)
    {
      m_targetSceneName = targetSceneName;
      screenFader.FadeOut(m_fadeOutColor, m_fadeOutTime, 0, LoadGameScene);
    }
  }

  private void OnFadeInComplete()
  {
    ScreenFader screenFader = GetComponent<ScreenFader>();
    if (screenFader != null)
    {
      // Disables the fader once the fade-in has finished.
      screenFader.enabled = false;
    }
  }

  private void OnCreditsEnd()
  {
    m_nextState = State.Title;
  }

  private void PlayButtonClickSound()
  {
    m_sfxPlayer.Play(game.SfxId.ButtonClick);
  }

  /// <summary>
  /// The label defaults to None. Events are dropped when no GameAnalytics instance exists.
  /// </summary>
  private void LogEvent(GameAnalytics.EventCategory category, GameAnalytics.EventAction action, GameAnalytics.EventLabel label = GameAnalytics.EventLabel.None)
  {
    if ( GameAnalytics.instance != null)
    {
      GameAnalytics.instance.LogEvent(category, action, label, null);
    }
  }
}
