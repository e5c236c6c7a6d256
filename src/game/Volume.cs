/*
 * Names three sound volume levels.
 */
namespace game
{
    public enum Volume
    {
        /// <summary>
        /// Off is 0, Half 1 and Full 2, so the numbers rise with loudness.
        /// </summary>
        Off,
        Half,
        Full
    }
}
