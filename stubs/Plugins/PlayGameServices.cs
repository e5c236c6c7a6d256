// Stand-in for the game-services plugin's API (sign-in, leaderboards, achievements). No service is
// reached: sign-in succeeds for one local player, leaderboards and achievements live in memory, and
// every result arrives as its GPGManager event on a later frame, as the plugin's do.

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PlayGameServices
{
    private const string LocalPlayerId = "local_player";
    private const string NotSignedIn = "Not signed in";

    private class Submission
    {
        public string playerId;
        public string leaderboardId;
        public long value;
        public DateTime date;
    }

    private struct Pending
    {
        public int frame;
        public Action action;
    }

    private static bool s_signedIn;
    private static readonly List<Submission> s_submissions = new List<Submission>();
    private static readonly Dictionary<string, int> s_achievementSteps = new Dictionary<string, int>();
    private static readonly HashSet<string> s_unlocked = new HashSet<string>();
    private static readonly HashSet<string> s_revealed = new HashSet<string>();

    private static readonly List<Pending> s_pending = new List<Pending>();
    private static int s_frame;
    private static Pump s_pump;

    public static bool isSignedIn()
    {
        return s_signedIn;
    }

    public static void authenticate()
    {
        Post(() =>
        {
            s_signedIn = true;
            GPGManager.OnAuthenticationSucceeded(LocalPlayerId);
        });
    }

    /// <summary>
    /// Succeeds as authenticate does: the local player is always known.
    /// </summary>
    public static void attemptSilentAuthentication()
    {
        authenticate();
    }

    public static GPGPlayerInfo getLocalPlayerInfo()
    {
        return new GPGPlayerInfo { playerId = LocalPlayerId };
    }

    public static void submitScore(string leaderboardId, long score)
    {
        Post(() =>
        {
            if (!s_signedIn)
            {
                GPGManager.OnSubmitScoreFailed(leaderboardId, NotSignedIn);
                return;
            }

            Record(LocalPlayerId, leaderboardId, score);
            GPGManager.OnSubmitScoreSucceeded(leaderboardId, new Dictionary<string, object>());
        });
    }

    /// <summary>
    /// The board's best score per player among those submitted in the scope, best first, ranked
    /// from 1. The social flag is ignored: every player counts.
    /// </summary>
    public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool social = false)
    {
        Post(() =>
        {
            if (!s_signedIn)
            {
                GPGManager.OnLoadScoresFailed(leaderboardId, NotSignedIn);
                return;
            }

            DateTime since = DateTime.MinValue;
            DateTime today = DateTime.Today;
            if (timeScope == GPGLeaderboardTimeScope.Today)
            {
                since = today;
            }
            else if (timeScope == GPGLeaderboardTimeScope.Week)
            {
                // Weeks start on Monday.
                since = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            }

            var best = new Dictionary<string, GPGScore>();
            var scores = new List<GPGScore>();
            foreach (Submission submission in s_submissions)
            {
                if (submission.leaderboardId != leaderboardId || submission.date < since)
                {
                    continue;
                }

                GPGScore score;
                if (!best.TryGetValue(submission.playerId, out score))
                {
                    score = new GPGScore { playerId = submission.playerId, leaderboardId = leaderboardId };
                    best[submission.playerId] = score;
                    scores.Add(score);
                }
                else if (score.value >= submission.value)
                {
                    continue;
                }

                score.value = submission.value;
            }

            // A stable sort: equal values keep the order of their first submission.
            scores = scores.OrderByDescending(entry => entry.value).ToList();
            for (int i = 0; i < scores.Count; ++i)
            {
                scores[i].rank = i + 1;
            }

            GPGManager.OnLoadScoresSucceeded(scores);
        });
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        Post(() =>
        {
            if (!s_signedIn)
            {
                GPGManager.OnUnlockAchievementFailed(achievementId, NotSignedIn);
                return;
            }

            s_revealed.Add(achievementId);
            bool newlyUnlocked = s_unlocked.Add(achievementId);
            if (newlyUnlocked && showsCompletionNotification)
            {
                Debug.Log("Achievement unlocked: " + achievementId);
            }

            GPGManager.OnUnlockAchievementSucceeded(achievementId, newlyUnlocked);
        });
    }

    /// <summary>
    /// Adds steps to the achievement's count. No achievement has a step target here, so steps never
    /// unlock one.
    /// </summary>
    public static void incrementAchievement(string achievementId, int numSteps)
    {
        Post(() =>
        {
            if (!s_signedIn)
            {
                GPGManager.OnIncrementAchievementFailed(achievementId, NotSignedIn);
                return;
            }

            int steps;
            s_achievementSteps.TryGetValue(achievementId, out steps);
            s_achievementSteps[achievementId] = steps + numSteps;
            s_revealed.Add(achievementId);
        });
    }

    public static void revealAchievement(string achievementId)
    {
        Post(() =>
        {
            if (!s_signedIn)
            {
                GPGManager.OnRevealAchievementFailed(achievementId, NotSignedIn);
                return;
            }

            s_revealed.Add(achievementId);
        });
    }

    public static void showLeaderboards()
    {
        Debug.Log("PlayGameServices: the leaderboards screen would open.");
    }

    /// <summary>
    /// Logs that the achievements screen would open and what it would list.
    /// </summary>
    public static void showAchievements()
    {
        var lines = new List<string>();
        foreach (string id in s_revealed)
        {
            int steps;
            s_achievementSteps.TryGetValue(id, out steps);
            lines.Add(id + (s_unlocked.Contains(id) ? " unlocked" : " locked") + (steps > 0 ? ", " + steps + " steps" : ""));
        }

        Debug.Log("PlayGameServices: the achievements screen would open. " + string.Join("; ", lines.ToArray()));
    }

    /// <summary>
    /// Host hook: records a score of any player at once, as if sent from another device.
    /// </summary>
    public static void submitScoreAs(string playerId, string leaderboardId, long score)
    {
        Record(playerId, leaderboardId, score);
    }

    /// <summary>
    /// Test hook: signs out, forgets every score, achievement and pending result, and drops the
    /// GPGManager handlers.
    /// </summary>
    public static void Reset()
    {
        s_signedIn = false;
        s_submissions.Clear();
        s_achievementSteps.Clear();
        s_unlocked.Clear();
        s_revealed.Clear();
        s_pending.Clear();
        s_frame = 0;
        if (s_pump != null)
        {
            UnityEngine.Object.Destroy(s_pump.gameObject);
        }

        s_pump = null;
        GPGManager.RemoveAllHandlers();
    }

    private static void Record(string playerId, string leaderboardId, long value)
    {
        s_submissions.Add(new Submission { playerId = playerId, leaderboardId = leaderboardId, value = value, date = DateTime.Now });
    }

    /// <summary>
    /// Queues a result for a later frame than this one, creating the pump on demand.
    /// </summary>
    private static void Post(Action action)
    {
        if (s_pump == null)
        {
            s_pump = new GameObject("PlayGameServices").AddComponent<Pump>();
        }

        s_pending.Add(new Pending { frame = s_frame, action = action });
    }

    /// <summary>
    /// Raises the results queued on earlier frames. Its frame count advances in LateUpdate, so a
    /// result queued during this frame's updates waits for the next frame.
    /// </summary>
    private class Pump : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            int count = 0;
            while (count < s_pending.Count && s_pending[count].frame < s_frame)
            {
                ++count;
            }

            if (count == 0)
            {
                return;
            }

            // Handlers may queue new requests; those stay for a later frame.
            List<Pending> due = s_pending.GetRange(0, count);
            s_pending.RemoveRange(0, count);
            foreach (Pending pending in due)
            {
                pending.action();
            }
        }

        private void LateUpdate()
        {
            ++s_frame;
        }
    }
}
