namespace game
{
    /// <summary>
    /// One count per achievement, kept in the savegame. Progress is reported through
    /// GameManager.playServices, which drops every call while signed out.
    /// </summary>
    public class AchievementCollection
    {
        private const int FiveTimes = 5;
        private const int HundredTimes = 100;

        /// <summary>
        /// Service ids, indexed by AchievementName.
        /// </summary>
        private static readonly string[] s_ids =
        {
            "FROG_BURST_ACHIEVEMENT_ID",
            "FIVE_TIMES_PLAYED_ACHIEVEMENT_ID",
            "HUNDRED_TIMES_PLAYED_ACHIEVEMENT_ID",
            "BUBBLE_TAP_ACHIEVEMENT_ID",
            "BRONZE_CHAIN_ACHIEVEMENT_ID",
            "SILVER_CHAIN_ACHIEVEMENT_ID",
            "GOLD_CHAIN_ACHIEVEMENT_ID",
            "PLATINUM_CHAIN_ACHIEVEMENT_ID",
            "COFFEE_BREAK_ACHIEVEMENT_ID",
            "MOONSHINE_BUBBLES_ACHIEVEMENT_ID"
        };

        private int[] m_counts;

        public AchievementCollection()
        {
            m_counts = new int[(int)AchievementName.Count];
        }

        /// <summary>
        /// One count per AchievementName below Count. Public read-write for the XmlSerializer.
        /// </summary>
        public int[] counts
        {
            get { return m_counts; }
            set { m_counts = value; }
        }

        private static PlayServices playServices
        {
            get { return GameManager.playServices; }
        }

        public void SetCount(AchievementName name, int count)
        {
            m_counts[(int)name] = count;

            // Unlocked whenever the count has reached the number, so a run played while signed out
            // unlocks it with the next one.
            if ((name == AchievementName.FiveTimesPlayed && count >= FiveTimes) ||
                (name == AchievementName.HundredTimesPlayed && count >= HundredTimes))
            {
                Unlock(name);
            }
        }

        public void IncreaseFrogBurstCount()
        {
            Increase(AchievementName.FrogBurst);
        }

        public void IncreasePauseCount()
        {
            Increase(AchievementName.CoffeeBreak);
        }

        /// <summary>
        /// Keeps the largest number of bubbles tapped after a game and counts the tap as one step.
        /// </summary>
        public void UpdateTappedBubbles(int count)
        {
            if (count > GetCount(AchievementName.BubbleTap))
            {
                SetCount(AchievementName.BubbleTap, count);
            }

            playServices.UpdateAchievement(s_ids[(int)AchievementName.BubbleTap], 1);
        }

        /// <summary>
        /// Index 0 is the bronze chain, then silver, gold and platinum.
        /// </summary>
        public void UnlockChainRating(int index)
        {
            if (index < 0 || index > AchievementName.PlatinumChain - AchievementName.BronzeChain)
            {
                return;
            }

            AchievementName name = AchievementName.BronzeChain + index;
            SetCount(name, GetCount(name) + 1);
            Unlock(name);
        }

        /// <summary>
        /// MoonshineBubbles unlocks at full moon; on other days it is revealed.
        /// </summary>
        public void UpdateMoonPhase(Moon moon)
        {
            if (moon == null)
            {
                return;
            }

            string id = s_ids[(int)AchievementName.MoonshineBubbles];
            if (moon.isFullMoon)
            {
                SetCount(AchievementName.MoonshineBubbles, GetCount(AchievementName.MoonshineBubbles) + 1);
                playServices.UnlockAchievement(id);
            }
            else
            {
                playServices.RevealAchievement(id);
            }
        }

        private int GetCount(AchievementName name)
        {
            return m_counts[(int)name];
        }

        private void Increase(AchievementName name)
        {
            SetCount(name, GetCount(name) + 1);

            // The service counts the steps.
            playServices.UpdateAchievement(s_ids[(int)name], 1);
        }

        private void Unlock(AchievementName name)
        {
            playServices.UnlockAchievement(s_ids[(int)name]);
        }
    }
}
