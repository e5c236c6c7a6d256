/*
 * Counts a Text label up toward a target score with an accelerating step, optionally ticking a
 * sound while it counts. Setting score only changes the target and restarts the collect animation,
 * and Update moves the shown value on each unpaused frame.
 */
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("GameUI/Score UI")]
public class ScoreUI : MonoBehaviour 
{
	private int COLLECT_ANIM = Animator.StringToHash("Collect");
	private const float m_sfxTime = 0.05f;
	private Animator m_animator;
	private SfxPlayer m_sfx;
	private Text m_currentScoreLabel;
	private int m_targetScore;
	private float m_displayScore;
	private float m_countSpeed;
	private float m_elapsedSfxTime;
	
	public bool m_playSfx;
	public float m_countMaxSpeed = 100;
	public float m_countAcceleration = 1;
	
	public int score
	{
		set
		{
			m_targetScore = value;
			// A zero timer means the counter is idle, and starting the timer at the tick gap
			// delays the first sound by 0.05 s.
			if(m_elapsedSfxTime == 0)
			{
				m_elapsedSfxTime = m_sfxTime;
			}

			if(m_animator != null)
			{
				m_animator.Play(COLLECT_ANIM, 0, 0);
			}
		}
	}
	
	public void Hide()
	{
		m_currentScoreLabel.enabled = false;
	}

	private int displayScore
	{
		set
		{
			m_currentScoreLabel.text = value.ToString();
		}
	}

	private void Awake()
	{
		m_animator = GetComponent<Animator>();
		m_currentScoreLabel = GetComponent<Text>();
		m_displayScore = 0;
		score = 0;
		displayScore = 0;
	}

	private void Start()
	{
		m_sfx = GameManager.sfxPlayer;
	}

	private void Update()
	{
		if(m_displayScore != m_targetScore && Time.timeScale != 0)
		{
			// Speed grows by the acceleration per second up to the cap, but it is added once per
			// frame; with an acceleration of 1 at 60 fps, the first frame adds about 0.017 points.
			m_countSpeed = Mathf.Min(m_countSpeed + m_countAcceleration * Time.deltaTime, m_countMaxSpeed);
			// Min keeps the count from passing the target; if the target is lowered below the
			// shown value, the display jumps straight down to it.
			m_displayScore = Mathf.Min(m_displayScore + m_countSpeed, m_targetScore);
			displayScore = (int)Mathf.Floor(m_displayScore);

			m_elapsedSfxTime = Mathf.Max(0, m_elapsedSfxTime - Time.deltaTime);
			if(m_displayScore == m_targetScore)
			{
				// Speed is reset so that the next count starts slowly again.
				m_countSpeed = 0;
				m_elapsedSfxTime = 0;
			}
			else if(m_elapsedSfxTime == 0)
			{
				m_elapsedSfxTime = m_sfxTime;
				if(m_playSfx)
				{
					m_sfx.Play(game.SfxId.ScoreCount, Vector3.zero);
				}
			}
		}
	}
}
