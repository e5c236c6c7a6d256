/// <summary>
/// Wraps the Play Games plugin behind IPlayServices and keeps a small state machine for sign-in,
/// score upload and leaderboard loading on Android. Login moves the state to InProgress, and the
/// GPGManager events subscribed in RegisterCallbacks later move it to Authenticated, Error or
/// Offline; DeregisterCallbacks removes the same handlers. Leaderboard reads run one at a time.
/// LoadScores queues three requests, ProcessScores dequeues one and starts it, and each
/// load-succeeded callback reads the local player's entry before calling ProcessScores for the next
/// one. A successful sign-in or score submit starts such a round automatically.
/// </summary>
internal class GooglePlayServices : IPlayServices
{
    /// <summary>
    /// Leaderboard id for single-session scores; loaded entries are matched against it to decide
    /// which field they update.
    /// </summary>
    private const string SessionScoreId = "SESSION_SCORE_LEADERBOARD_ID";
    private const string TotalScoreId = "TOTAL_SCORE_LEADERBOARD_ID";

    /// <summary>
    /// Becomes true the first time a weekly social load finds the local player, and nothing here
    /// clears it.
    /// </summary>
    private bool m_frogKingUpdated;
    /// <summary>
    /// True when the local player is ranked first on the weekly social board and that board
    /// returned at least two entries.
    /// </summary>
    private bool m_isFrogKing;
    private game.PlayServiceState m_state;
    /// <summary>
    /// The request currently in flight. None means idle, which LoadScores checks before starting
    /// the queue.
    /// </summary>
    private Scores m_loading = Scores.None;
    /// <summary>
    /// Requests still waiting. They are consumed in order by ProcessScores.
    /// </summary>
    private System.Collections.Generic.Queue<Scores> m_waitingScores;
    
    public GooglePlayServices()
    {
        // Any other platform fails at construction time, so callers must guard creation by
        // platform.
        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
        {
            throw new System.InvalidOperationException("Android only!");
        }

        m_waitingScores = new System.Collections.Generic.Queue<Scores>();
        m_state = game.PlayServiceState.Offline;
    }

    //
    // IPlayServices interface
    //
    public int hiscore { get; private set; }
    public int totalScore { get; private set; }

    public bool isOffline
    {
        get { return m_state == game.PlayServiceState.Offline; }
    }

    public bool isAuthenticated
    {
        get { return PlayGameServices.isSignedIn(); }
    }

    public game.PlayServiceState state
    {
        get { return m_state; }
    }

    public void Login(bool silent)
    {
        // -1 marks both cached scores as unknown until a later load callback fills them in.
        hiscore = -1;
        totalScore = -1;

        if (silent)
        {
            PlayGameServices.attemptSilentAuthentication();
        }
        else
        {
            PlayGameServices.authenticate();
        }

        // The state is set right after the request is issued; the authentication handlers
        // overwrite it when the result arrives.
        m_state = game.PlayServiceState.InProgress;
    }

    public void RegisterCallbacks()
    {
        // Each subscription here is paired with an unsubscription in DeregisterCallbacks. Unlock,
        // increment and reveal failures all share one handler.
        GPGManager.userSignedOutEvent += HandleUserSignedOut;
        GPGManager.authenticationSucceededEvent += HandleAuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += HandleAuthenticationFailedEvent;

        GPGManager.unlockAchievementSucceededEvent += HandleUnlockAchievementSucceeded;
        GPGManager.unlockAchievementFailedEvent += HandleUnlockAchievementFailed;
        GPGManager.incrementAchievementFailedEvent += HandleUnlockAchievementFailed;
        GPGManager.revealAchievementFailedEvent += HandleUnlockAchievementFailed;

        GPGManager.submitScoreSucceededEvent += HandleSubmitScoreSucceeded;
        GPGManager.submitScoreFailedEvent += HandleSubmitScoreFailed;
        GPGManager.loadScoresFailedEvent += HandleLoadScoresFailed;
        GPGManager.loadScoresSucceededEvent += HandleLoadScoresSucceeded;
    }

    public void DeregisterCallbacks()
    {
        GPGManager.userSignedOutEvent -= HandleUserSignedOut;
        GPGManager.authenticationSucceededEvent -= HandleAuthenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= HandleAuthenticationFailedEvent;

        GPGManager.unlockAchievementSucceededEvent -= HandleUnlockAchievementSucceeded;
        GPGManager.unlockAchievementFailedEvent -= HandleUnlockAchievementFailed;
        GPGManager.incrementAchievementFailedEvent -= HandleUnlockAchievementFailed;
        GPGManager.revealAchievementFailedEvent -= HandleUnlockAchievementFailed;

        GPGManager.submitScoreSucceededEvent -= HandleSubmitScoreSucceeded;
        GPGManager.submitScoreFailedEvent -= HandleSubmitScoreFailed;
        GPGManager.loadScoresFailedEvent -= HandleLoadScoresFailed;
        GPGManager.loadScoresSucceededEvent -= HandleLoadScoresSucceeded;
    }

    public void ShowLeaderboards()
    {
        PlayGameServices.showLeaderboards();
    }

    public void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }

    public void UploadScore(int score, int total)
    {
        // While not signed in the call does nothing, and the scores are not kept for later.
        if (!isAuthenticated) return;

        // Zero or negative values are never submitted, and each leaderboard is checked on its own.
        if (score > 0)
        {
            PlayGameServices.submitScore(SessionScoreId, score);
        }

        if (total > 0)
        {
            PlayGameServices.submitScore(TotalScoreId, total);
        }
    }

    public bool HasUpdatedFrogKing()
    {
        return m_frogKingUpdated;
    }

    public bool IsFrogKing()
    {
        return m_isFrogKing;
    }

    public void LoadScores()
    {
        if (!isAuthenticated) return;

        // A new round is only queued when none is pending. Calling again mid-round leaves the load
        // in flight to carry on with the queue.
        if (m_waitingScores.Count == 0)
        {
            // The result handler relies on m_loading to know which field a result fills, so each
            // entry here selects both the board and the target field.
            m_waitingScores.Enqueue(Scores.WeeklySocialHiscore);
            m_waitingScores.Enqueue(Scores.AlltimeTotalscore);
            m_waitingScores.Enqueue(Scores.AlltimeHiscore);
        }

        // If a request is already in flight, its success callback will continue through the queue,
        // so nothing is started here.
        if (m_loading == Scores.None)
            ProcessScores();
    }

    private void ProcessScores()
    {
       // An empty queue ends the round and marks the loader idle.
       if (m_waitingScores.Count == 0)
		{
            m_loading = Scores.None;
			return;
		}

        m_loading = m_waitingScores.Dequeue();

        // Each case maps a request to a board and a time scope. Only the weekly request passes the
        // extra true argument.
        switch (m_loading)
        {
            case Scores.DailyHiscore:
                PlayGameServices.loadScoresForLeaderboard(SessionScoreId, GPGLeaderboardTimeScope.Today);
                break;

            case Scores.WeeklySocialHiscore:
                PlayGameServices.loadScoresForLeaderboard(SessionScoreId, GPGLeaderboardTimeScope.Week, true);
                break;

            case Scores.AlltimeHiscore:
                PlayGameServices.loadScoresForLeaderboard(SessionScoreId, GPGLeaderboardTimeScope.AllTime);
                break;

            case Scores.AlltimeTotalscore:
                PlayGameServices.loadScoresForLeaderboard(TotalScoreId, GPGLeaderboardTimeScope.AllTime);
                break;
        }
    }

    //
    // Handlers
    //

    private void HandleAuthenticationSucceededEvent(string param)
    {
        // Signing in immediately starts a leaderboard round.
        m_state = game.PlayServiceState.Authenticated;
        LoadScores();
    }

    private void HandleAuthenticationFailedEvent(string error)
    {
        m_state = game.PlayServiceState.Error;
    }

    private void HandleUnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
    {
    }

    private void HandleUnlockAchievementFailed(string achievementId, string error)
    {
        // Any achievement failure, including increment and reveal failures, puts the whole service
        // into Error.
        m_state = game.PlayServiceState.Error;
    }

    private void HandleSubmitScoreSucceeded(string leaderboardId, System.Collections.Generic.Dictionary<string, object> extraData)
    {
        // Each successful submit starts a reload. Two submits in UploadScore can lead to two
        // calls, but LoadScores keeps a round from being queued or started twice.
        LoadScores();
    }

    private void HandleSubmitScoreFailed(string leaderboardId, string error)
    {
        m_state = game.PlayServiceState.Error;
    }

    private void HandleUserSignedOut()
    {
        m_state = game.PlayServiceState.Offline;
    }

    private void HandleLoadScoresFailed(string board, string error)
    {
        // Only the in-flight marker is cleared; the remaining entries stay queued. The next
        // LoadScores then sees a non-empty queue, skips enqueuing and resumes with the next entry.
        m_loading = Scores.None;
    }

    private void HandleLoadScoresSucceeded(System.Collections.Generic.List<GPGScore> scores)
    {
        // A null result still advances the queue, so one empty reply does not stall the round.
        if (scores == null)
        {
            ProcessScores();
            return;
        }

        // With a cutoff of 2, a weekly board that lists only the local player at rank 1 gives
        // false, while two entries with the local player first give true.
        const int frogKingScoreCutoff = 2;

        foreach (GPGScore score in scores)
        {
            // Only the local player's entry is used, and the loop stops at the first match.
            if (score.playerId == PlayGameServices.getLocalPlayerInfo().playerId)
            {
                // The session grand score
                if (score.leaderboardId == SessionScoreId)
                {
                    // The same board feeds different fields depending on the request. A
                    // session-board result sets hiscore during AlltimeHiscore and the frog-king
                    // flags during WeeklySocialHiscore.
                    if (m_loading == Scores.AlltimeHiscore)
                    {
                        hiscore = (int)score.value;
                    }

                    if (m_loading == Scores.WeeklySocialHiscore)
                    {
                        if (score.rank == 1 && scores.Count >= frogKingScoreCutoff)
                        {
                            m_isFrogKing = true; 
                        }
                        else
                        {
                            m_isFrogKing = false;
                        }

                        m_frogKingUpdated = true;
                    }
                }
                // The total score
                else if (score.leaderboardId == TotalScoreId)
                {
                    // A total-board entry updates totalScore only when the all-time total request
                    // is the one in flight.
                    if (m_loading == Scores.AlltimeTotalscore)
                    {
                        totalScore = (int)score.value;
                    }
                }

                // Found our local highscores
                break;
            }
        }

        // Moves on to the next queued request, or goes idle when the queue is empty.
        ProcessScores();
    }

    //
    // Helper classes
    //

    private enum Scores
    {
        /// <summary>
        /// None is -1, so it sits outside the real requests, which number from 0.
        /// </summary>
        None = -1,
        WeeklySocialHiscore,
        AlltimeHiscore,
        AlltimeTotalscore,
        DailyHiscore
    }
}
