// Stand-in for the game-services plugin's player information.

/// <summary>
/// The signed-in player, as PlayGameServices.getLocalPlayerInfo() reports it.
/// </summary>
public class GPGPlayerInfo
{
    public string playerId;
}
