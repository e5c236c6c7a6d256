/*
 * Counts the achieved score up on the result screen, starting one second after it opens, and
 * raises the total-score and high-score displays alongside it. SetScore seeds the old values
 * before counting begins. Update then lerps from 0 to the achieved score over the next second. The
 * first time the count passes the old high score it swaps in the new-hiscore sprite, animation and
 * sound, and it shows the background fog once its delay has passed.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Result Screen")]
public class ResultScreen : MonoBehaviour 
{
	/// <summary>
	/// Minimum gap in seconds between two score-count ticks.
	/// </summary>
	private const float m_sfxTime = 0.05f;
	private Text m_scoreValue;
	private SfxPlayer m_sfxPlayer;
	private float m_elapsedTime;
	private float m_elapsedSfxTime;
	private int m_achievedScore;
	private int m_oldHiscore;
	private int m_oldTotalScore;
	private int m_accumulatedScore;
	private bool m_newHiscore;

	public BackgroundFog m_backgroundFog;
	public GameObject m_score;
	public HighScoreUI m_hiscore;
	public TotalScoreUI m_totalScore;
	public GameObject m_leaderboardButton;
	public GameObject m_achievementButton;
	public GameObject m_menuScreen;
	public Image m_hiscoreGraphic;
	public Sprite m_oldHiscoreBg;
	public Sprite m_newHiscoreBg;
	public float m_backgroundFogDelay;

	public bool readyToContinue
	{
		get 
		{
			// Becomes true at the same moment counting starts in Update.
			return m_elapsedTime > 1;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		m_menuScreen.SetActive(true);
	}

	public void SetScore(int score, int oldHiscore, int oldTotalScore)
	{
		m_achievedScore = score;
		m_oldHiscore = oldHiscore;
		m_oldTotalScore = oldTotalScore;

		this.score = 0;

		m_hiscore.SetValue(m_oldHiscore);
		m_totalScore.SetValue(oldTotalScore);
		m_hiscoreGraphic.sprite = m_oldHiscoreBg;
	}

	private int score
	{
		set
		{
			m_scoreValue.text = value.ToString();
		}
	}

	private void OnFadeInAnimationEnd()
	{
		GetComponent<Animator>().enabled = false;
	}

	private void Awake()
	{
		m_scoreValue = m_score.GetComponent<Text>();
		m_sfxPlayer = GameManager.sfxPlayer;
		if (!GameManager.playServices.isAuthenticated)
		{
			m_leaderboardButton.SetActive(false);
			m_achievementButton.SetActive(false);
		}
	}

	private void Update()
	{
		if(m_elapsedTime > 1)
		{
			// The lerp fraction is m_elapsedTime - 1, so counting ends at two seconds; for
			// example, an achieved score of 500 at 1.5 seconds elapsed gives 250, and Lerp clamps
			// everything after that to 500.
			float score = Mathf.Lerp(0, m_achievedScore, m_elapsedTime - 1);
			// Only whole-point changes trigger UI updates and sounds, so frames that add less than
			// one point do no work.
			if(Mathf.Floor(score) != m_accumulatedScore)
			{
				m_accumulatedScore = (int)Mathf.Floor(score);

				this.score = m_accumulatedScore;
				m_totalScore.SetValue(m_oldTotalScore + m_accumulatedScore);
				if(m_accumulatedScore > m_oldHiscore)
				{
					m_hiscore.SetValue(m_accumulatedScore);
					if(!m_newHiscore)
					{
						m_newHiscore = true;
						m_hiscore.PlayAnimation();
						m_hiscoreGraphic.sprite = m_newHiscoreBg;
						m_sfxPlayer.Play(game.SfxId.Hiscore);
					}
				}

				// The sound timer only decreases on frames where the count changed, so ticks play
				// at most once per 0.05 s of counting frames.
				m_elapsedSfxTime -= Time.deltaTime;
				if(m_elapsedSfxTime <= 0)
				{
					m_elapsedSfxTime = m_sfxTime;
					m_sfxPlayer.Play(game.SfxId.ScoreCount, Vector3.zero);
				}
			}
		}

		// While isFadingIn stays false, Show is called again on every frame after the delay.
		if(!m_backgroundFog.isFadingIn && m_elapsedTime >= m_backgroundFogDelay)
		{
			m_backgroundFog.Show();
		}

		m_elapsedTime += Time.deltaTime;
	}
}
