/*
 * Holds the saved data: a version number, an hmac string, game settings and achievements. The
 * constructor creates each of these, so a fresh save never lacks settings or achievements, and
 * Init additionally initialises the settings.
 */
namespace game
{
    public class Savegame
    {
        /// <summary>
        /// Value the hmac holds in a newly constructed save.
        /// </summary>
        public const string defaultHmac = "default";
        public const int VERSION = 1;

        public int version;
        public string hmac { get; set; }

        private GameSettings m_gameSettings;
        public GameSettings gameSettings
        {
            get { return m_gameSettings; }
            set { m_gameSettings = value; }
        }

        private AchievementCollection m_achievements;
        public AchievementCollection achievements
        {
            get { return m_achievements; }
            set { m_achievements = value; }
        }

        public Savegame()
        {
            version = VERSION;
            hmac = defaultHmac;
            m_gameSettings = new GameSettings();
            m_achievements = new AchievementCollection();
        }

        public void Init()
        {
            m_gameSettings.Init();
        }
    }
}
