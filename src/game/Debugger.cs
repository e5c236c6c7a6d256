using UnityEngine;

namespace game
{
    public static class Debugger
    {
        /// <summary>
        /// Logs an error with the formatted message when the condition is false; it does not throw.
        /// </summary>
        public static void Assert(bool condition, string format = null, params object[] args)
        {
            if (condition)
            {
                return;
            }

            if (format == null)
            {
                Debug.LogError("Assertion failed!");
            }
            else
            {
                Debug.LogError("Assertion failed: " + Log.Format(format, args));
            }
        }
    }
}
