/*
 * Inclusive chain-length range, serializable so ChainBalancing's bounds show in the inspector.
 */
using System;

namespace game
{
    [Serializable]
    public class ChainBounds
    {
        public int m_min;
        public int m_max;

        public ChainBounds(int min, int max)
        {
            m_min = min;
            m_max = max;
        }
    }
}
