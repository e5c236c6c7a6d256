using System.Collections.Generic;

namespace game
{
    public static class ListExtensions
    {
        /// <summary>
        /// Puts the list in random order in place (Fisher-Yates), drawing from UnityEngine.Random
        /// so the host's seed applies.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; --i)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }
    }
}
