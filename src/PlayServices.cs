/*
 * Forwards Play Games queries and actions to an implementation chosen by platform in Awake. Score
 * upload and all three achievement calls are dropped silently unless authenticated, and the
 * achievement calls go straight to PlayGameServices rather than through the implementation. Login
 * is skipped when already signed in or while a login is in progress.
 */
using UnityEngine;

using game;

public class PlayServices : MonoBehaviour
{
	private IPlayServices m_impl;
	private PlayServiceState m_state;
	
	public bool hasUpdatedFrogKing
	{
		// Every property forwards to m_impl, which exists only once Awake has run.
		get { return m_impl.HasUpdatedFrogKing(); }
	}

	public bool isFrogKing
	{
		get { return m_impl.IsFrogKing(); }
	}

	public bool isOffline
	{
		get { return m_impl.isOffline; }
	}

	public bool isAuthenticated
	{
		get { return m_impl.isAuthenticated; }
	}

	public PlayServiceState state
	{
		get { return m_impl.state; }
	}

	public int hiscore
	{
		get { return m_impl.hiscore; }
	}

	public int totalScore
	{
		get { return m_impl.totalScore; }
	}

	public void ShowLeaderBoards()
	{
		m_impl.ShowLeaderboards();
	}

	public void UploadScore(int score, int totalScore)
	{
		if (!isAuthenticated)
		{
			return;
		}

		m_impl.UploadScore(score, totalScore);
	}

	public void ShowAchievements()
	{
		m_impl.ShowAchievements();
	}

	public void UnlockAchievement(string id)
	{
		if (!isAuthenticated)
		{
			return;
		}

		PlayGameServices.unlockAchievement(id, true);
	}

	public void UpdateAchievement(string id, int increment)
	{
		if (!isAuthenticated)
		{
			return;
		}

		PlayGameServices.incrementAchievement(id, increment);
	}

	public void RevealAchievement(string id)
	{
		if (!isAuthenticated)
		{
			return;
		}

		PlayGameServices.revealAchievement(id);
	}

	public void Login(bool silent)
	{
		// This stops a second login from starting while one is running or after success; silent is
		// passed through unchanged.
		if (isAuthenticated || state == PlayServiceState.InProgress)
		{
			return;
		}

		m_impl.Login(silent);
	}

	private void Awake()
	{
		// Created in Awake so the properties work before Start. Callbacks are registered in Start
		// and removed in OnDestroy.
		// GooglePlayServices throws off Android, so other platforms run on the dummy.
		if (Application.platform == RuntimePlatform.Android)
			m_impl = new GooglePlayServices();
		else
			m_impl = new DummyPlayServices();
	}

	private void Start()
	{
		m_impl.RegisterCallbacks();
	}

	private void OnDestroy()
	{
		m_impl.DeregisterCallbacks();
	}
}
