// Stand-in for the game-services plugin's leaderboard entry.

/// <summary>
/// One player's entry in a loaded leaderboard; rank 1 is the best.
/// </summary>
public class GPGScore
{
    public string playerId;
    public string leaderboardId;
    public long value;
    public int rank;
}
