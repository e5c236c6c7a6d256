/*
 * Names the game's achievements, numbered from zero in declaration order.
 */
namespace game
{
    public enum AchievementName
    {
        FrogBurst,
        FiveTimesPlayed,
        HundredTimesPlayed,
        BubbleTap,
        BronzeChain,
        SilverChain,
        GoldChain,
        PlatinumChain,
        CoffeeBreak,
        MoonshineBubbles,
        /// <summary>
        /// Count is 10, one past MoonshineBubbles (9), so it equals the number of real
        /// achievements.
        /// </summary>
        Count
    }
}
