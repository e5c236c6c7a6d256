/// <summary>
/// What PlayServices asks of its implementation: GooglePlayServices on Android, DummyPlayServices
/// elsewhere.
/// </summary>
internal interface IPlayServices
{
    /// <summary>
    /// The player's best session score, -1 while not loaded.
    /// </summary>
    int hiscore { get; }

    /// <summary>
    /// The player's total score, -1 while not loaded.
    /// </summary>
    int totalScore { get; }

    bool isOffline { get; }
    bool isAuthenticated { get; }
    game.PlayServiceState state { get; }

    void Login(bool silent);
    void RegisterCallbacks();
    void DeregisterCallbacks();

    void ShowLeaderboards();
    void ShowAchievements();

    void UploadScore(int score, int total);

    bool HasUpdatedFrogKing();
    bool IsFrogKing();
}
