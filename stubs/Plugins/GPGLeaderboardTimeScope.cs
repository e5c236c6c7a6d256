// Stand-in for the game-services plugin's leaderboard time scope.

/// <summary>
/// Which scores a leaderboard load covers: those submitted today, this week or ever.
/// </summary>
public enum GPGLeaderboardTimeScope
{
    Today,
    Week,
    AllTime
}
