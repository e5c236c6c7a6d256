using UnityEngine;
using game;

[AddComponentMenu("Game/Chain Balancing")]
public class ChainBalancing : MonoBehaviour
{
    public ChainBounds[] m_chainBounds = {
        new ChainBounds(1, 5),
        new ChainBounds(6, 10),
        new ChainBounds(11, 14),
        new ChainBounds(15, 17)
    };

    /// <summary>
    /// Returns null for a chain outside every bounds, e.g. 0 or above 17 with the default bounds.
    /// </summary>
    public ChainBounds GetChainBounds(int chain)
    {
        for (int count = m_chainBounds.Length, i = 0; i < count; ++i)
        {
            if (chain >= m_chainBounds[i].m_min && chain <= m_chainBounds[i].m_max)
                return m_chainBounds[i];
        }

        return null;
    }

    /// <summary>
    /// The sum is the triangular number times the factor, e.g. chain 6 is (1+2+...+6) = 21 times
    /// factor 2 = 42.
    /// </summary>
    public int CalculateScore(int chain)
    {
        // Score is calculated like so
        //
        // 1 = 1 * X
        // 2 = (1 * X) + (2 * X)
        // 3 = (1 * X) + (2 * X) + (3 * X)
        // etc.
        //
        // where X is the chain factor
        if (chain == 0)
            return 0;

        int score = 1;
        for (int i = 1; i < chain; ++i)
            score += i + 1;
        
        return score * CalculateChainFactor(chain);
    }

    public int CalculateChainFactor(int chain)
    {
        // Chains beyond the last bounds get factor Length + 1, e.g. 5 for chain 18 with the four
        // default bounds.
        if (chain == 0)
            return 1;

        for (int count = m_chainBounds.Length, i = 0; i < count; ++i)
        {
            if (m_chainBounds[i].m_min <= chain && m_chainBounds[i].m_max >= chain)
                return i + 1;
        }

        return m_chainBounds.Length + 1;
    }

    //
    // Ensures that the chain bounds are packed sequentially based on their order and contents
    // Invalid bounds will result in an error being triggered in the console.
    // i.e if min >= max, or if max of element i-1 is not less than max of element i.
    //
    private void Awake()
    {
        for (int i = 0; i < m_chainBounds.Length; ++i)
        {
            int min = m_chainBounds[i].m_min;
            int max = m_chainBounds[i].m_max;

            Debugger.Assert((min < max), "Invalid ChainBounds {0}", i);
            if (i > 0)
                Debugger.Assert((m_chainBounds[i - 1].m_max < max), "Invalid ChainBounds {0}", i);
        }
    }
}
