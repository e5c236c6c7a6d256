// Stand-in for the analytics service's component. No server is reached: screens and events are
// queued as hits (one line of text each), and SendData logs and clears them. The hits still queued
// are sent when the object is destroyed, that is when the scene changes.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[AddComponentMenu("Plugins/Game Analytics")]
public class GameAnalytics : MonoBehaviour
{
    public enum ScreenType
    {
        Title,
        Intro,
        Play,
        GameOver
    }

    public enum EventCategory
    {
        Button,
        Game,
        Exception
    }

    public enum EventAction
    {
        Play,
        Credits,
        Leaderboards,
        Achievements,
        Website,
        Facebook,
        Quality,
        GooglePlay,
        Retry,
        Menu,
        Pause,
        Resume,
        Help,
        PlayerDied,
        SavegameCorrupted,
        SavegameLoadFailed
    }

    public enum EventLabel
    {
        None,
        Title,
        Game
    }

    public enum CustomDimension
    {
        MusicVolume,
        SfxVolume,
        InternetReachability,
        Quality
    }

    public enum CustomMetric
    {
        CauseOfDeath,
        Score,
        Hiscore,
        TotalScore,
        PlayTime,
        PauseCount,
        Chains,
        MaxChain,
        MaxChainScore,
        Fps,
        GameCount
    }

    private readonly List<string> m_hits = new List<string>();

    /// <summary>
    /// The one in the scene, null when there is none.
    /// </summary>
    public static GameAnalytics instance { get; private set; }

    /// <summary>
    /// The hits queued since the last SendData.
    /// </summary>
    public ReadOnlyCollection<string> pendingHits
    {
        get { return m_hits.AsReadOnly(); }
    }

    public void LogScreen(ScreenType screen, Dictionary<CustomDimension, string> dimensions)
    {
        m_hits.Add("screen " + screen + Format(dimensions));
    }

    public void LogEvent(EventCategory category, EventAction action, EventLabel label, Dictionary<CustomMetric, string> metrics = null)
    {
        m_hits.Add("event " + category + "/" + action + "/" + label + Format(metrics));
    }

    /// <summary>
    /// Logs the queued hits and clears them.
    /// </summary>
    public void SendData()
    {
        foreach (string hit in m_hits)
        {
            Debug.Log("GameAnalytics: " + hit);
        }

        m_hits.Clear();
    }

    private static string Format<TKey>(Dictionary<TKey, string> values)
    {
        if (values == null)
        {
            return string.Empty;
        }

        string text = string.Empty;
        foreach (KeyValuePair<TKey, string> pair in values)
        {
            text += " " + pair.Key + "=" + pair.Value;
        }

        return text;
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        SendData();

        if (ReferenceEquals(instance, this))
        {
            instance = null;
        }
    }
}
