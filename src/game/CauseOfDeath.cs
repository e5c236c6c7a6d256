/*
 * Names the ways a player can die.
 */
namespace game
{
    public enum CauseOfDeath
    {
        /// <summary>
        /// None is 0, the enum default, so an unset value holds None.
        /// </summary>
        None,
        TouchedThorns,
        TouchedSwamps,
        OutOfFire,
        OutOfWater
    }
}
