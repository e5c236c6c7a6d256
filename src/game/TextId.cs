/*
 * Identifies the game's text entries: numbered hints, help texts and labels, numbered from zero in
 * declaration order.
 */
namespace game
{
    public enum TextId
    {
        Hint01,
        Hint02,
        Hint03,
        Hint04,
        Hint05,
        Hint06,
        Hint07,
        Hint08,
        Hint09,
        Hint10,
        Hint11,
        Hint12,
        Hint13,
        Hint14,
        Hint15,
        /// <summary>
        /// The five reserved slots take values 15 to 19, which keeps HelpBubbles at 20; adding or
        /// removing a member renumbers every one after it.
        /// </summary>
        Reserved_Hint_16,
        Reserved_Hint_17,
        Reserved_Hint_18,
        Reserved_Hint_19,
        Reserved_Hint_20,
        HelpBubbles,
        HelpFire,
        HelpSwamp,
        HelpThorns,
        HelpWater,
        Hiscore,
        QualityHigh,
        QualityLow,
        Score,
        TapToFly,
        TotalScore
    }
}
