/*
 * Exposes whether the action and escape inputs are currently down, as read-only flags.
 */
namespace game
{
    public interface ITouchInput
    {
        bool actionKeyDown { get; }
        bool escapeKeyDown { get; }
    }
}
