/*
 * Runs one game scene as a state machine over Intro, Help, Playing, Paused and GameOver. State
 * changes are requested by writing m_nextState; Update runs the current state's update method,
 * then SwitchToNextState runs the matching Set method once and commits m_state, so a change takes
 * effect at the end of that frame. Awake takes shared components from GameManager and registers
 * player dying and item pickup callbacks, which drive scoring, chain statistics and the scroll
 * speed target. After death, scroll eases to zero and a timer leads to GameOver, which persists
 * settings, uploads scores and shows ads. Retry and menu go through FadeOut, whose completion
 * callback loads the next scene.
 */
using UnityEngine;
using game;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

#pragma warning disable 0649 // disable non-initialized field warning

[AddComponentMenu("Game/Game State")]
public class GameState : MonoBehaviour
{
    #region members

    /// <summary>
    /// Undefined is only the starting value of both state fields; Awake sets m_nextState to Help or
    /// Intro, so the first Update always switches. Undefined has no case in the update or switch
    /// methods.
    /// </summary>
    private enum State
    {
        Undefined,
        Intro,
        Playing,
        Paused,
        GameOver,
        Help
    }

    // scroll speed management
    private const float m_scrollSpeedChange = 0.1f;

    // screens
    public LayerMask m_bubblesMask;
    public Button m_leaderboardsButton;
    public Button m_achievementsButton;
    public GameObject m_pauseButton;
    public HelpScreen m_helpScreen;
    public Moon m_moon;
    public StartScreen m_startScreen;
    public ResultScreen m_resultScreen;
    public HudScreen m_hudScreen;
    public PauseScreen m_pauseScreen;

    // intro animation
    public GameObject m_introDragon;
    public GameObject m_introFrog;
    public GameObject m_introPlay;
    public IntroFish m_introFish;
    public IntroAnimationEvents m_introAnimationEvents;
    public SwampFish m_swampFish;

    // helper refs
    public RectTransform m_thermometer;
    /// <summary>
    /// Offset added above the thermometer for Water items and below it for other energy types,
    /// giving the target of the collected item animation.
    /// </summary>
    public float m_thermometerTargetOffset;

    // scene management
    public string m_menuSceneName = "Menu";
    public float m_fadeInTime = 0.5f;
    public float m_fadeOutTime = 0.5f;
    public Color m_fadeColor = Color.black;
    /// <summary>
    /// Seconds over which the scroll speed eases to zero once the player is dying; zero or less
    /// stops scrolling in one frame.
    /// </summary>
    public float m_stopScrollDuration = 1.0f;
    /// <summary>
    /// Seconds waited after scrolling has stopped before GameOver is requested.
    /// </summary>
    public float m_gameOverTransitionTime = 1.0f;

    // interstitial
    public bool m_showInterstitalOnGameOver = true;
    /// <summary>
    /// The game over interstitial is shown when gameCount is a multiple of this, e.g. 20 shows it
    /// after games 20, 40 and 60; it is used as the divisor of a modulus and must not be zero.
    /// </summary>
    public int m_showInterstitialGameCount = 20;

    // property injection components
    // these need to be injected before the Awake and Start methods are called
    private GameInput m_gameInput;
    private PlayerControl m_playerControl;
    private Parallax m_parallax;
    private ParallaxBalancing m_parallaxBalancing;
    private SfxPlayer m_sfxPlayer;

    // other stuff
    private FpsCounter m_fpsCounter;
    /// <summary>
    /// Filled once in Start and searched for the nearest open carnivore when the player dies on
    /// thorns; carnivores created later are not included.
    /// </summary>
    private Carnivore[] m_carnivores;
    // reused array to avoid garbage
    private Collider2D[] m_colliders = new Collider2D[1];

    // running state
    private State m_state = State.Undefined;
    private State m_nextState = State.Undefined;
    /// <summary>
    /// Speed the scroll accelerates toward, kept in [0, maxScrollSpeed] by ChangeScrollSpeed; on
    /// death it is frozen at the current speed and becomes the start of the ease-out.
    /// </summary>
    private float m_targetScrollSpeed;
    private float m_scrollSpeed;
    /// <summary>
    /// Set once a fade-out starts, so further retry or menu clicks do nothing; it is only set when
    /// a ScreenFader is present.
    /// </summary>
    private bool m_fadingOut;
    private string m_nextSceneName;
    private float m_playTime;
    /// <summary>
    /// Both timers only advance while the player is dying: the first drives the scroll ease-out,
    /// the second the wait before GameOver.
    /// </summary>
    private float m_stopScrollTimer;
    private float m_transitionTimer;
    /// <summary>
    /// Bubbles tapped on the game over screen; reset to zero on entering GameOver so the first tap
    /// gets its own sound.
    /// </summary>
    private int m_bubbleCount;

    // stats for analytics
    private int m_pauseCount;
    private int m_maxChain;
    private int m_maxChainScore;
    /// <summary>
    /// Tells SetPlayingState that it is resuming from a pause, so the pause screen, pause button,
    /// music and banner are restored only then.
    /// </summary>
    private bool m_wasPaused;

    public bool isPlaying
    {
        get
        {
            return (m_state == State.Playing);
        }
    }

    #endregion

    #region Button events

    /// <summary>
    /// The restart and click sound are skipped while a fade-out is running, but the analytics event
    /// is logged for every click.
    /// </summary>
    public void OnRetryButtonClicked()
    {
        if (!m_fadingOut)
        {
            PlayButtonClickSound();
            RestartGame();
        }
        LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Retry);
    }

    /// <summary>
    /// Destroys the music object, then starts the fade to the menu scene; like retry, nothing but
    /// the event log happens while already fading out.
    /// </summary>
    public void OnMenuButtonClicked()
    {
        if (!m_fadingOut)
        {
            var maestro = GameManager.maestro;
            DestroyObject(maestro.gameObject);
            LoadMenu();
            PlayButtonClickSound();
        }
        LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Menu);
    }

    /// <summary>
    /// Only valid from Playing, and also reached through the escape key in UpdatePlayingState; the
    /// pause is applied at the end of the current Update.
    /// </summary>
    public void OnPauseButtonClicked()
    {
        if (m_state == State.Playing)
        {
            PlayButtonClickSound();
            m_nextState = State.Paused;
            LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Pause);
        }
    }

    /// <summary>
    /// Time.timeScale is not restored here: UpdatePlayingState raises it from zero back to one over
    /// about half a second. The pause achievement count rises on resume, not on pause.
    /// </summary>
    public void OnResumeButtonClicked()
    {
        if (m_state == State.Paused)
        {
            PlayButtonClickSound();
            GameManager.achievements.IncreasePauseCount();
            m_nextState = State.Playing;
            LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Resume);
        }
    }

    /// <summary>
    /// From Intro this requests Help; from any other state, Help included, it requests Intro.
    /// </summary>
    public void OnHelpButtonClicked()
    {
        PlayButtonClickSound();
        m_nextState = m_state == State.Intro ? State.Help : State.Intro;
        LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Help);
    }

    public void OnLeaderboardsButtonClicked()
    {
        PlayButtonClickSound();
        GameManager.playServices.ShowLeaderBoards();
        LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Leaderboards, GameAnalytics.EventLabel.Game);
    }

    public void OnAchievementsButtonClicked()
    {
        PlayButtonClickSound();
        GameManager.playServices.ShowAchievements();
        LogEvent(GameAnalytics.EventCategory.Button, GameAnalytics.EventAction.Achievements, GameAnalytics.EventLabel.Game);
    }

    #endregion

    #region Unity events

    /// <summary>
    /// The first game (gameCount 1) starts on the help screen, later games on the intro. Spawners
    /// stay off and scroll speed is zero until Playing begins, and the stored hiscore, total score
    /// and volumes are loaded into their managers here.
    /// </summary>
    private void Awake()
    {
        Debugger.Assert(m_helpScreen != null);
        Debugger.Assert(m_startScreen != null);
        Debugger.Assert(m_resultScreen != null);
        // initial state
        if (GameManager.gameSettings.gameCount == 1)
            m_nextState = State.Help;
        else
            m_nextState = State.Intro;
        // property injection by game manager
        m_gameInput = GameManager.gameInput;
        m_parallax = GameManager.parallax;
        m_parallaxBalancing = GameManager.parallaxBalancing;
        m_sfxPlayer = GameManager.sfxPlayer;
        m_playerControl = GameManager.playerControl;
        // These callbacks are removed in OnDestroy.
        m_playerControl.AddPlayerDyingCallback(OnPlayerDying);
        m_playerControl.AddItemPickUpCallback(OnPickUpItem);
        // game start properties
        m_scrollSpeed = 0.0f;
        GameManager.bubbleSpawner.enabled = false;
        GameManager.barrierSpawner.enabled = false;
        // load persistent stuff
        GameManager.scoreManager.hiscore = GameManager.gameSettings.hiscore;
        GameManager.scoreManager.totalScore = GameManager.gameSettings.totalScore;
        GameManager.maestro.volumeSetting = GameManager.gameSettings.musicVolume;
        GameManager.sfxManager.volumeSetting = GameManager.gameSettings.sfxVolume;
        // get fps counter
        m_fpsCounter = FindObjectOfType<FpsCounter>();

        // subscribe to event
        if (m_introAnimationEvents)
        {
            m_introAnimationEvents.m_introEnd += OnIntroAnimationEnd;
        }
    }

    private void Start()
    {
        m_carnivores = FindObjectsOfType<Carnivore>();
    }

    /// <summary>
    /// Removes the intro subscription made in Awake, then hides and refreshes the ad banner.
    /// </summary>
    private void OnDisable()
    {
        if (m_introAnimationEvents)
        {
            m_introAnimationEvents.m_introEnd -= OnIntroAnimationEnd;
        }

        GameManager.adManager.HideBanner();
        GameManager.adManager.RefreshBanner();
    }

    /// <summary>
    /// Removes the callbacks added in Awake, so player control stops calling into this component
    /// once it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        m_playerControl.RemovePlayerDyingCallback(OnPlayerDying);
        m_playerControl.RemoveItemPickUpCallback(OnPickUpItem);
    }

    /// <summary>
    /// The parallax gets the scroll speed before the state update, so a speed computed this frame
    /// reaches the parallax on the next frame.
    /// </summary>
    private void Update()
    {
        m_parallax.baseScrollSpeed = m_scrollSpeed;

        // read from state and then switch to new state
        switch (m_state)
        {
            case State.Intro:
                UpdateIntroState();
                break;

            case State.Playing:
                UpdatePlayingState();
                break;

            case State.Paused:
                UpdatePausedState();
                break;

            case State.GameOver:
                UpdateGameOverState();
                break;

            case State.Help:
                UpdateHelpState();
                break;
        }

        // The switch runs after the state update, so a request made by a state or a button in this
        // frame is applied before the next frame.
        if (m_state != m_nextState)
        {
            SwitchToNextState(m_nextState);
        }
    }

    /// <summary>
    /// Every loaded level starts with a fade in from m_fadeColor.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        FadeIn();
    }

    #endregion

    #region State switching

    /// <summary>
    /// Each Set method runs while m_state still holds the old state, and m_state is only committed
    /// afterwards.
    /// </summary>
    private void SwitchToNextState(State nextState)
    {
        switch (nextState)
        {
            case State.Intro:
                SetIntroState();
                break;

            case State.Playing:
                SetPlayingState();
                break;

            case State.Paused:
                SetPausedState();
                break;

            case State.GameOver:
                SetGameOverState();
                break;

            case State.Help:
                SetHelpState();
                break;
        }

        m_state = nextState;
    }

    /// <summary>
    /// The intro fish is kept hidden while the help screen is shown.
    /// </summary>
    private void SetHelpState()
    {
        m_startScreen.Hide();
        m_helpScreen.Show();
        m_introFish.stayHidden = true;
    }

    /// <summary>
    /// Shows the start screen with player control off and logs the intro screen, sending music
    /// volume, sfx volume and internet reachability as their integer enum values plus the quality
    /// level index.
    /// </summary>
    private void SetIntroState()
    {
        m_startScreen.Show();
        m_helpScreen.Hide();
        m_playerControl.isControllable = false;
        m_introFish.stayHidden = false;

        // log screen
        int musicVolumeIndex = (int)GameManager.gameSettings.musicVolume;
        int sfxVolumeIndex = (int)GameManager.gameSettings.sfxVolume;
        int internetIndex = (int)Application.internetReachability;

        var dimensions = new Dictionary<GameAnalytics.CustomDimension, string>();
        dimensions[GameAnalytics.CustomDimension.MusicVolume] = musicVolumeIndex.ToString();
        dimensions[GameAnalytics.CustomDimension.SfxVolume] = sfxVolumeIndex.ToString();
        dimensions[GameAnalytics.CustomDimension.InternetReachability] = internetIndex.ToString();
        dimensions[GameAnalytics.CustomDimension.Quality] = QualitySettings.GetQualityLevel().ToString();

        LogScreen(GameAnalytics.ScreenType.Intro, dimensions);
    }

    /// <summary>
    /// Spawners and control are enabled both on first start and on resume; pause UI, music and
    /// banner are only restored when coming from Paused.
    /// </summary>
    private void SetPlayingState()
    {
        m_hudScreen.Show();
        GameManager.bubbleSpawner.enabled = true;
        GameManager.barrierSpawner.enabled = true;
        m_playerControl.isControllable = true;

        // switch from paused
        if (m_wasPaused)
        {
            m_wasPaused = false;
            m_pauseScreen.Hide();
            m_pauseButton.SetActive(true);

            GameManager.maestro.paused = false;
            // refresh banner
            GameManager.adManager.HideBanner();
            GameManager.adManager.RefreshBanner();
        }
    }

    /// <summary>
    /// Time scale zero freezes all scaled time, including spawning and movement; the banner and an
    /// interstitial are requested on every pause.
    /// </summary>
    private void SetPausedState()
    {
        m_pauseScreen.Show();
        m_pauseButton.SetActive(false);
        GameManager.bubbleSpawner.enabled = false;
        GameManager.barrierSpawner.enabled = false;
        m_playerControl.isControllable = false;
        Time.timeScale = 0.0f;
        m_pauseCount++;
        m_wasPaused = true;

        // pause music
        GameManager.maestro.paused = true;
        // show banner, if not shown yet
        GameManager.adManager.ShowBanner();
        GameManager.adManager.ShowInterstitial();
    }

    /// <summary>
    /// Time scale is forced back to one in case the player died while it was still ramping up after
    /// a pause. gameCount is incremented before the achievement and interstitial checks, so they
    /// see the count including this game, and the hiscore is only persisted when a new one was set.
    /// </summary>
    private void SetGameOverState()
    {
        m_hudScreen.Hide();
        m_pauseScreen.Hide();
        GameManager.scoreManager.SetChain(0, EnergyType.Undefined);
        GameManager.bubbleSpawner.enabled = false;
        GameManager.barrierSpawner.enabled = false;
        Time.timeScale = 1.0f;

        GameManager.gameSettings.gameCount++;
        GameManager.gameSettings.totalScore = GameManager.scoreManager.totalScore;
        if (GameManager.scoreManager.hasNewHiscore)
        {
            GameManager.gameSettings.hiscore = GameManager.scoreManager.hiscore;
        }

        m_resultScreen.Show();
        m_resultScreen.SetScore(GameManager.scoreManager.score, GameManager.scoreManager.oldHiscore, GameManager.scoreManager.oldTotalScore);

        // automatically upload changes
        if (GameManager.playServices.isAuthenticated)
        {
            // update achievements
            GameManager.achievements.SetCount(AchievementName.FiveTimesPlayed, GameManager.gameSettings.gameCount);
            GameManager.achievements.SetCount(AchievementName.HundredTimesPlayed, GameManager.gameSettings.gameCount);
            GameManager.achievements.UpdateMoonPhase(m_moon);

            // upload to play services
            if (GameManager.scoreManager.score > 0)
            {
                GameManager.playServices.UploadScore(GameManager.scoreManager.score, GameManager.scoreManager.totalScore);
            }
        }
        else
        {
            Log.Warning("No score updates, no achievement unlockable!");
        }
        m_targetScrollSpeed = 0.0f;
        m_bubbleCount = 0;
        m_playerControl.isControllable = false;

        // show banner
        GameManager.adManager.ShowBanner();

        // show interstitial
        if (m_showInterstitalOnGameOver && GameManager.gameSettings.gameCount % m_showInterstitialGameCount == 0)
        {
            GameManager.adManager.ShowInterstitial();
        }

        // log game over
        var metrics = new Dictionary<GameAnalytics.CustomMetric, string>();
        metrics[GameAnalytics.CustomMetric.CauseOfDeath] = m_playerControl.causeOfDeath.ToString();
        metrics[GameAnalytics.CustomMetric.Score] = GameManager.scoreManager.score.ToString();
        metrics[GameAnalytics.CustomMetric.Hiscore] = GameManager.scoreManager.hiscore.ToString();
        // Play time is rounded up to whole seconds, e.g. 12.3 becomes 13.
        metrics[GameAnalytics.CustomMetric.PlayTime] = ((int)(Mathf.Ceil(m_playTime))).ToString();
        metrics[GameAnalytics.CustomMetric.PauseCount] = m_pauseCount.ToString();
        metrics[GameAnalytics.CustomMetric.Chains] = GameManager.itemManager.chainCounter.ToString();
        metrics[GameAnalytics.CustomMetric.MaxChain] = m_maxChain.ToString();
        metrics[GameAnalytics.CustomMetric.MaxChainScore] = m_maxChainScore.ToString();
        // Frame rate is rounded down, or sent as "0" when no FpsCounter was found in Awake.
        metrics[GameAnalytics.CustomMetric.Fps] = m_fpsCounter != null ? ((int)(Mathf.Floor(m_fpsCounter.fps))).ToString() : "0";
        metrics[GameAnalytics.CustomMetric.GameCount] = GameManager.gameSettings.gameCount.ToString();
        metrics[GameAnalytics.CustomMetric.TotalScore] = GameManager.scoreManager.totalScore.ToString();
        LogEvent(GameAnalytics.EventCategory.Game, GameAnalytics.EventAction.PlayerDied, GameAnalytics.EventLabel.None, metrics);
        LogScreen(GameAnalytics.ScreenType.GameOver);
    }

    #endregion

    #region Update state

    /// <summary>
    /// A single action press ends the intro: the tap objects are swapped only when all three are
    /// assigned, Playing is requested for the end of this frame, and initialScrollSpeed is added to
    /// the target, which is zero at this point, so the target becomes initialScrollSpeed capped at
    /// the maximum.
    /// </summary>
    private void UpdateIntroState()
    {
        // wait for mouse/touch
        if (m_gameInput.actionKeyDown)
        {
            // tap message
            if (m_introDragon != null && m_introFrog != null && m_introPlay != null)
            {
                m_introDragon.SetActive(false);
                m_introFrog.SetActive(false);
                m_introPlay.SetActive(true);
            }

            // allow fish to jump
            if (m_introFish != null)
            {
                m_introFish.OnIntroEnd();
            }
            // enable swamp fish
            if (m_swampFish != null)
            {
                m_swampFish.gameObject.SetActive(true);
            }

            // hide start screen
            m_startScreen.Hide();
            // start playing
            m_nextState = State.Playing;
            PlayButtonClickSound();

            // increase scroll speed
            ChangeScrollSpeed(m_parallaxBalancing.initialScrollSpeed);

            // log
            LogScreen(GameAnalytics.ScreenType.Play);
        }
    }

    /// <summary>
    /// After a pause time scale rises by 2 per unscaled second, so from zero it reaches one in
    /// about 0.5 s, e.g. at 60 fps about 0.033 per frame.
    /// </summary>
    private void UpdatePlayingState()
    {
        // update time scale
        if (Time.timeScale < 1.0f)
        {
            Time.timeScale = Mathf.Min(1.0f, Time.timeScale + 2.0f * Time.unscaledDeltaTime);
        }

        // pause game by pressing [escape]
        if (m_gameInput.escapeKeyDown)
        {
            OnPauseButtonClicked();
        }

        // check if we are dying
        if (m_playerControl.isDyingOrDead)
        {
            m_stopScrollTimer += Time.smoothDeltaTime;
            if (m_scrollSpeed > 0.0f)
            {
                // stop scrolling
                float scrollTransition = m_stopScrollDuration > 0.0f ? Mathf.Clamp01(m_stopScrollTimer / m_stopScrollDuration) : 1.0f;
                m_scrollSpeed = game.Tween.EaseOutSine(m_targetScrollSpeed, 0.0f, scrollTransition);
            }
            else
            {
                m_transitionTimer += Time.smoothDeltaTime;
                if (m_transitionTimer > m_gameOverTransitionTime)
                {
                    m_nextState = State.GameOver;
                }
            }
        }
        else
        {
            // increase scroll speed
            if (m_scrollSpeed < m_targetScrollSpeed)
            {
                // Acceleration is per second and capped at the target, e.g. speed 2, acceleration
                // 0.5 and a 0.02 s frame give 2.01. Play time only counts while the player is
                // alive.
                m_scrollSpeed = Mathf.Min(m_targetScrollSpeed, m_scrollSpeed + m_parallaxBalancing.scrollSpeedAcceleration * Time.deltaTime);
            }

            // update time
            m_playTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// No per-frame work; leaving Paused happens only through OnResumeButtonClicked.
    /// </summary>
    private void UpdatePausedState()
    {
    }

    private void UpdateHelpState()
    {
        // Any action press returns from help to the intro.
        if (m_gameInput.actionKeyDown)
        {
            PlayButtonClickSound();
            m_nextState = State.Intro;
        }
    }

    /// <summary>
    /// Reads the mouse directly: a click that hits a Bubble on m_bubblesMask bursts it, plays the
    /// first or next bubble sound by tap count and reports the count to achievements. Every frame
    /// while authenticated, local settings are synced with play services, and the achievements and
    /// leaderboards buttons are shown only while authenticated.
    /// </summary>
    private void UpdateGameOverState()
    {
        // wait for mouse/touch
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 screenPoint = GameHelper.ConvertScreenToWorldPoint(Input.mousePosition, Camera.main);
            int numberOfHits = Physics2D.OverlapPointNonAlloc(screenPoint, m_colliders, m_bubblesMask);

            if (numberOfHits > 0)
            {
                var gameObject = m_colliders[0].gameObject;
                var bubble = gameObject.GetComponent<Bubble>();
                if (bubble)
                {
                    bubble.Burst(false);

                    m_bubbleCount++;
                    if (m_bubbleCount == 1)
                    {
                        m_sfxPlayer.PlayFirstBubbleSfx();
                    }
                    else
                    {
                        m_sfxPlayer.PlayNextBubbleSfx();
                    }

                    GameManager.achievements.UpdateTappedBubbles(m_bubbleCount);
                }
            }
        }

        // automatically sync score
        bool playServicesAvailable = GameManager.playServices.isAuthenticated;
        if (playServicesAvailable)
        {
            GameSettings settings = GameManager.gameSettings;
            PlayServices playServices = GameManager.playServices;
            // store date when frog king status changed
            if (playServices.hasUpdatedFrogKing && settings.frogKing != playServices.isFrogKing)
            {
                settings.frogKing = playServices.isFrogKing;
                settings.frogKingDate = DateTime.UtcNow;
            }
            // enable auto login
            if (!settings.autoLogin)
            {
                settings.autoLogin = true;
            }
            // Local and remote scores are merged by keeping the larger of each.
            if (playServices.hiscore > settings.hiscore)
            {
                settings.hiscore = playServices.hiscore;
            }
            if (playServices.totalScore > settings.totalScore)
            {
                settings.totalScore = playServices.totalScore;
            }
        }

        // update user achievement button and leaderboards button visibility
        m_achievementsButton.gameObject.SetActive(playServicesAvailable);
        m_leaderboardsButton.gameObject.SetActive(playServicesAvailable);
    }

    #endregion

    #region helper methods

    /// <summary>
    /// Called with initialScrollSpeed when play starts and with scrollSpeedGain for each completed
    /// chain; a negative delta would lower the target but not below zero.
    /// </summary>
    private void ChangeScrollSpeed(float deltaSpeed)
    {
        float maxScrollSpeed = m_parallaxBalancing.maxScrollSpeed;
        // The delta adds to the target, not the current speed. For example, target 2, gain 0.5 and
        // max 3 gives a target of 2.5.
        m_targetScrollSpeed = Mathf.Clamp(m_targetScrollSpeed + deltaSpeed, 0.0f, maxScrollSpeed);
    }

    /// <summary>
    /// The scene is not loaded here; LoadNextScene runs when the fade-out completes.
    /// </summary>
    private void LoadMenu()
    {
        m_nextSceneName = m_menuSceneName;
        FadeOut();
    }

    private void RestartGame()
    {
        // Restarting reloads the current scene by name through the same fade-out path.
        m_nextSceneName = Application.loadedLevelName;
        FadeOut();
    }

    /// <summary>
    /// Completion callback of the fade-out: frees unused assets and forces a garbage collection
    /// before loading; with an empty scene name nothing is loaded.
    /// </summary>
    private void LoadNextScene()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        if (!string.IsNullOrEmpty(m_nextSceneName))
        {
            Application.LoadLevel(m_nextSceneName);
        }
    }

    private void FadeIn()
    {
        ScreenFader screenFader = GetComponent<ScreenFader>();
        if (screenFader)
        {
            float hold = 0.0f; // fade to transparent
            screenFader.FadeIn(m_fadeColor, m_fadeInTime, hold, OnFadeInComplete);
        }
    }

    /// <summary>
    /// Sends analytics and hides the banner first; without a ScreenFader no fade starts, so
    /// LoadNextScene is not called and m_fadingOut stays false.
    /// </summary>
    private void FadeOut()
    {
        // send analytics upon scene change
        if (GameAnalytics.instance != null)
        {
            GameAnalytics.instance.SendData();
        }

        // hide banner
        GameManager.adManager.HideBanner();

        // initialize fading
        ScreenFader screenFader = GetComponent<ScreenFader>();
        if (screenFader)
        {
            float hold = 0.0f; // stay opaque, so we don't see the other scene
            screenFader.FadeOut(m_fadeColor, m_fadeOutTime, hold, LoadNextScene);
            m_fadingOut = true;
        }
    }

    /// <summary>
    /// Disables the fader once the scene is fully visible.
    /// </summary>
    private void OnFadeInComplete()
    {
        ScreenFader screenFader = GetComponent<ScreenFader>();
        if (screenFader)
        {
            // disable fader component after fully transparent
            screenFader.enabled = false;
        }
    }

    /// <summary>
    /// Runs as the player starts dying. A chain in progress costs the score it would have earned,
    /// and the scroll target is frozen at the current speed as the start of the ease-out in
    /// UpdatePlayingState. Death on thorns makes the nearest open carnivore eat the player; squared
    /// distances give the same nearest plant without square roots, and with no open plant nothing
    /// happens.
    /// </summary>
    private void OnPlayerDying()
    {
        // penalize destroying a chain
        if (GameManager.itemManager.currentChain > 0)
        {
            int malus = GameManager.chainBalancing.CalculateScore(GameManager.itemManager.currentChain);
            if (malus > 0)
            {
                GameManager.scoreManager.LoseScore(malus);
            }
        }

        // slow down
        m_targetScrollSpeed = m_scrollSpeed;

        // destroy chain text
        GameManager.scoreManager.DissolveChain();

        // eat player by angry carnivore plant
        if (m_playerControl.causeOfDeath == CauseOfDeath.TouchedThorns)
        {
            // find closest carnivore
            Vector2 playerPosition = m_playerControl.position;
            float closestDistance2 = float.PositiveInfinity;
            int closestCarnivoreIndex = -1;
            for (int i = 0, l = m_carnivores.Length; i < l; i++)
            {
                if (m_carnivores[i].isOpen)
                {
                    float distance2 = (m_carnivores[i].position - playerPosition).sqrMagnitude;
                    if (distance2 < closestDistance2)
                    {
                        closestDistance2 = distance2;
                        closestCarnivoreIndex = i;
                    }
                }
            }

            // angry plant eats you
            if (closestCarnivoreIndex >= 0)
            {
                m_carnivores[closestCarnivoreIndex].Eat();
            }
        }
    }

    /// <summary>
    /// RegisterPickedUpItem returns false when this item breaks the chain; currentChain is read
    /// after registration. Energy uses the table entry for the chain length, clamped to the last
    /// entry: chain 5 with 3 entries uses index 2, and chain 0 gives index -1 and adds no energy. A
    /// break scores the finished lastChain, raises the scroll target, plays the first bubble sound
    /// and updates the max chain stats.
    /// </summary>
    private void OnPickUpItem(EnergyType energyType, Vector2 itemPosition)
    {
        ItemManager items = GameManager.itemManager;
        bool chainBreaks = !items.RegisterPickedUpItem(energyType);

        int chain = items.currentChain;
        int[] itemEnergies = GameManager.energyBalancing.itemEnergies;
        int index = Mathf.Min(chain - 1, itemEnergies.Length - 1);
        if (index >= 0)
        {
            int energy = itemEnergies[index];
            GameManager.energyManager.IncreaseEnergy(energyType, energy, items.chainCounter);
        }

        if (chainBreaks)
        {
            // old chain breaks, new one starts
            // last chain has been calculated in register method
            int score = GameManager.chainBalancing.CalculateScore(items.lastChain);
            GameManager.scoreManager.AddScore(score);
            GameManager.scoreManager.CollectScore(score);

            // increase scroll speed
            ChangeScrollSpeed(m_parallaxBalancing.scrollSpeedGain);

            // play sound for next chain
            m_sfxPlayer.PlayFirstBubbleSfx();

            // stats
            if (items.lastChain > m_maxChain)
            {
                m_maxChain = items.lastChain;
            }
            if (score > m_maxChainScore)
            {
                m_maxChainScore = score;
            }
        }
        else
        {
            // next item of chain
            m_sfxPlayer.PlayNextBubbleSfx();
        }
        GameManager.scoreManager.SetChain(chain, energyType);

        // animate score
        Vector3 scorePosition = GameHelper.ConvertScreenToWorldPoint(m_thermometer.position, Camera.main);
        scorePosition.y += energyType == EnergyType.Water ? m_thermometerTargetOffset : -m_thermometerTargetOffset;

        // Scale is 1 when the player is at or below the item and -1 when above it.
        float scale = m_playerControl.position.y <= itemPosition.y ? 1.0f : -1.0f;

        // create first point and send it off
        GameManager.collectedItemSpawner.Spawn(energyType, itemPosition, scorePosition, scale);
    }

    private void PlayButtonClickSound()
    {
        m_sfxPlayer.Play(SfxId.ButtonClick);
    }

    /// <summary>
    /// Only when the play hint is assigned is it hidden and the player made to fly.
    /// </summary>
    private void OnIntroAnimationEnd()
    {
        if (m_introPlay)
        {
            m_introPlay.SetActive(false);
            m_playerControl.Fly();
        }
    }

    #endregion

    #region analytics

    /// <summary>
    /// Logging is skipped when no GameAnalytics instance exists; the same holds for LogEvent.
    /// </summary>
    private void LogScreen(GameAnalytics.ScreenType screenType, Dictionary<GameAnalytics.CustomDimension, string> dimensions = null)
    {
        if (GameAnalytics.instance != null)
        {
            GameAnalytics.instance.LogScreen(screenType, dimensions);
        }
    }

    private void LogEvent(GameAnalytics.EventCategory category, GameAnalytics.EventAction action, GameAnalytics.EventLabel label = GameAnalytics.EventLabel.None, Dictionary<GameAnalytics.CustomMetric, string> metrics = null)
    {
        if (GameAnalytics.instance != null)
        {
            GameAnalytics.instance.LogEvent(category, action, label, metrics);
        }
    }

    #endregion
}
