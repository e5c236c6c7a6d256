/*
 * Tracks the stages of signing in to the play service.
 */
namespace game
{
    public enum PlayServiceState
    {
        /// <summary>
        /// Offline is 0, so an unset state reads as Offline.
        /// </summary>
        Offline,
        InProgress,
        Authenticated,
        FailedToAuthenticate,
        Error
    }
}
