/*
 * Shows a named rating for the chain factor. A factor of 1 or less hides the label and backdrop.
 * Factors from 2 up to the rating count plus one show m_ratings[factor - 2], unlock that
 * achievement index and play a sound. A factor equal to the current one is ignored.
 */
using UnityEngine;
using game;

[AddComponentMenu("GameUI/Chain Rating")]
public class ChainRating : MonoBehaviour
{
    public RatingText m_label;
    public RatingBackdrop m_backdrop;
    public string[] m_ratings;

    /// <summary>
    /// Starts at -1, so the first call is handled for any non-negative factor.
    /// </summary>
    private int m_currentFactor = -1;

    public int currentFactor
    {
        get
        {
            return m_currentFactor;
        }
    }

    public void SetChainFactor(int factor, EnergyType type)
    {
        if (m_currentFactor == factor)
            return;

        if (factor <= 1)
        {
            m_label.PlayDisappear();
            m_backdrop.PlayDisappear();
        }
        else if (factor >= 2 && factor <= m_ratings.Length + 1)
        {
            int index = factor - 2;
            m_label.SetRating(m_ratings[index]);
            GameManager.achievements.UnlockChainRating(index);
            m_label.PlayAppear(type);
            m_backdrop.PlayAppear(type);
            GameManager.sfxPlayer.Play(SfxId.ScoreChainSuccess);
        }

        m_currentFactor = factor;
    }
}
