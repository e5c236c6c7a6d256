/*
 * Names the kinds of energy in the game.
 */
namespace game
{
    public enum EnergyType
    {
        /// <summary>
        /// Undefined is 0, so an unset EnergyType holds Undefined.
        /// </summary>
        Undefined,
        Fire,
        Water
    }
}
