// Stand-in for the game-services plugin's event manager, through which every result of a
// PlayGameServices call arrives, on a later frame.

using System;
using System.Collections.Generic;

/// <summary>
/// Results of PlayGameServices calls. PlayGameServices raises them from its queue, never inside
/// the call that asked.
/// </summary>
public static class GPGManager
{
    /// <summary>
    /// The player signed out. Nothing in the stand-in signs out, so it is never raised.
    /// </summary>
    public static event Action userSignedOutEvent;
    /// <summary>
    /// Sign-in succeeded; the argument is the player's id.
    /// </summary>
    public static event Action<string> authenticationSucceededEvent;
    /// <summary>
    /// Sign-in failed, with the error. Sign-in always succeeds in the stand-in: never raised.
    /// </summary>
    public static event Action<string> authenticationFailedEvent;

    /// <summary>
    /// Achievement id and whether this call unlocked it (false when it already was).
    /// </summary>
    public static event Action<string, bool> unlockAchievementSucceededEvent;
    /// <summary>
    /// The failed events carry the achievement or leaderboard id and the error.
    /// </summary>
    public static event Action<string, string> unlockAchievementFailedEvent;
    public static event Action<string, string> incrementAchievementFailedEvent;
    public static event Action<string, string> revealAchievementFailedEvent;

    public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
    public static event Action<string, string> submitScoreFailedEvent;
    public static event Action<string, string> loadScoresFailedEvent;
    /// <summary>
    /// The entries of the loaded board, best first.
    /// </summary>
    public static event Action<List<GPGScore>> loadScoresSucceededEvent;

    internal static void OnAuthenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }
    internal static void OnUnlockAchievementSucceeded(string id, bool newlyUnlocked) { unlockAchievementSucceededEvent?.Invoke(id, newlyUnlocked); }
    internal static void OnUnlockAchievementFailed(string id, string error) { unlockAchievementFailedEvent?.Invoke(id, error); }
    internal static void OnIncrementAchievementFailed(string id, string error) { incrementAchievementFailedEvent?.Invoke(id, error); }
    internal static void OnRevealAchievementFailed(string id, string error) { revealAchievementFailedEvent?.Invoke(id, error); }
    internal static void OnSubmitScoreSucceeded(string id, Dictionary<string, object> extraData) { submitScoreSucceededEvent?.Invoke(id, extraData); }
    internal static void OnSubmitScoreFailed(string id, string error) { submitScoreFailedEvent?.Invoke(id, error); }
    internal static void OnLoadScoresFailed(string id, string error) { loadScoresFailedEvent?.Invoke(id, error); }
    internal static void OnLoadScoresSucceeded(List<GPGScore> scores) { loadScoresSucceededEvent?.Invoke(scores); }

    /// <summary>
    /// Drops every handler (PlayGameServices.Reset, between tests).
    /// </summary>
    internal static void RemoveAllHandlers()
    {
        userSignedOutEvent = null;
        authenticationSucceededEvent = null;
        authenticationFailedEvent = null;
        unlockAchievementSucceededEvent = null;
        unlockAchievementFailedEvent = null;
        incrementAchievementFailedEvent = null;
        revealAchievementFailedEvent = null;
        submitScoreSucceededEvent = null;
        submitScoreFailedEvent = null;
        loadScoresFailedEvent = null;
        loadScoresSucceededEvent = null;
    }
}
