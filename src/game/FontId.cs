/*
 * Identifies the game's five fonts by name.
 */
namespace game
{
    public enum FontId
    {
        Score,
        Text,
        Cyrillic,
        SimplePingpong,
        TraditionalPingpong
    }
}
