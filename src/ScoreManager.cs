/*
 * Keeps the running score, high score and total score for a run, and forwards changes to the score
 * displays, chain bubbles, chain rating and floating score popups. The hiscore and totalScore
 * setters also record old values, so they should be set from saved data before any AddScore.
 * AddScore then raises both totals, while oldHiscore and oldTotalScore keep the starting values.
 */
using UnityEngine;
using game;
[AddComponentMenu("Game/Score Manager")]
public class ScoreManager : MonoBehaviour 
{
	private int m_score;
	public int score
	{
		get { return m_score; }
	}

	private int m_hiscore;
	public int hiscore 
	{
		get { return m_hiscore; }
		// Setting this also moves the baseline, so oldHiscore reports the value set here rather
		// than what AddScore reaches later.
		set { m_hiscore = value; m_oldHiscore = value; }
	}

	private int m_totalScore;
	public int totalScore
	{
		get { return m_totalScore; }
		set { m_totalScore = value; m_oldTotalScore = value; }
	}

	private int m_oldHiscore;
	public int oldHiscore
	{ 
		get { return m_oldHiscore; }
	}
	
	private int m_oldTotalScore;
	public int oldTotalScore
	{ 
		get { return m_oldTotalScore; }
	}

	private bool m_newHiscore;
	public bool hasNewHiscore
	{ 
		get { return m_newHiscore;} 
	}

	public void AddScore(int score)
	{
		m_score += score;

		m_totalScore += score;
		// For example, with a hiscore of 300, a score reaching 320 raises the hiscore to 320 and
		// sets the flag, which nothing here clears again.
		if(m_score > m_hiscore)
		{
			m_hiscore = m_score;
			if(!m_newHiscore)
			{
				m_newHiscore = true;
			}
		}

		m_scoreUI.score = m_score;
	}

	public void CollectScore(int score)
	{
		FloatingScore floatingScore = GetFloatingScore();
		if(floatingScore != null)
		{
			floatingScore.Show(score, true);
		}
	}

	public void LoseScore(int score)
	{
		FloatingScore floatingScore = GetFloatingScore();
		if(floatingScore != null)
		{
			floatingScore.Show(score, false);
		}

		m_chainScoreUI.Hide();
	}

	public void DissolveChain()
	{
		int length = m_chainBubbles.Length;
		for(int i = 0; i < length; ++i)
		{
			m_chainBubbles[i].SetChain(0, EnergyType.Undefined);
		}
	}

	public void SetChain(int chain, EnergyType type)
	{
		int factor = GameManager.chainBalancing.CalculateChainFactor(chain);
		int currentFactor = m_chainRating.currentFactor;

		// A shooting star spawns only when the factor is at least 2 and above the factor the
		// rating currently shows, so staying at the same factor spawns nothing.
		if(factor >= 2 && factor > currentFactor)
		{
			GameManager.shootingStarSpawner.Spawn(factor);
		}

		int length = m_chainBubbles.Length;
		for(int i = 0; i < length; ++i)
		{
			m_chainBubbles[i].SetChain(chain, type);
		}

		m_chainRating.SetChainFactor(factor, type);
		m_chainScoreUI.score = GameManager.chainBalancing.CalculateScore(chain);
	}
	
	public ScoreUI m_scoreUI;
	public ScoreUI m_chainScoreUI;
	public ChainBubble[] m_chainBubbles;
	public ChainRating m_chainRating;
	public FloatingScore[] m_floatingScores;
	
	private FloatingScore GetFloatingScore()
	{
		int length = m_floatingScores.Length;
		for(int i = 0; i < length; ++i)
		{
			if(m_floatingScores[i].isFree)
			{
				return m_floatingScores[i];
			}
		}
		
		// When every popup is busy, the first one is reused; an empty array returns null, which
		// both callers check.
		return length > 0 ? m_floatingScores[0] : null;
	}
}
