/*
 * Picks between two graphics quality levels.
 */
namespace game
{
    public enum Quality
    {
        /// <summary>
        /// Low is 0, the default value.
        /// </summary>
        Low,
        High
    }
}
