/*
 * Keeps the scene tag names as static strings in one place, so code refers to a field instead of
 * repeating each literal.
 */
namespace game
{
    public static class GameTags
    {
        public static string barrier = "Barrier";
        public static string bubble = "Bubble";
        public static string camera = "Camera";
        public static string frog = "Frog";
        public static string item = "Item";
        public static string levelRoot = "LevelRoot";
        public static string player = "Player";
        public static string startPlatform = "StartPlatform";
    } // class
} // namespace
