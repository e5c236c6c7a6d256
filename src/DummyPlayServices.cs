/*
 * Implements IPlayServices without any remote service. Both scores report -1, and login only marks
 * the player authenticated. The leaderboard, achievement and callback methods do nothing, and
 * uploading or loading scores only logs a line. The public fields supply the remaining answers, so
 * offline mode, authentication and frog-king results can be set directly.
 */
using UnityEngine;

internal class DummyPlayServices : IPlayServices
{
   public bool m_isAuthenticated = false;
   public bool m_isFrogKing = false;
   public bool m_frogKingUpdated = false;
   public bool m_isOffline = true;

   /// <summary>
   /// Both score properties always return -1.
   /// </summary>
   public int hiscore
   {
      get { return -1; }
   }

   public int totalScore
   {
      get { return -1; }
   }

   public bool isOffline
   {
      get { return m_isOffline; }
   }

   public bool isAuthenticated
   {
      get { return m_isAuthenticated; }
   }

   /// <summary>
   /// Plain auto-property: it stores whatever is assigned and nothing here reads it.
   /// </summary>
   public game.PlayServiceState state
   {
      get;
      set;
   }

   /// <summary>
   /// The silent flag is ignored and login always succeeds.
   /// </summary>
   public void Login(bool silent)
   {
      m_isAuthenticated = true;
   }

   public void RegisterCallbacks()
   {
   }

   public void DeregisterCallbacks()
   {
   }

   public void ShowLeaderboards()
   {
   }

   public void ShowAchievements()
   {
   }

   public void UploadScore(int score, int total)
   {
      game.Log.Info("DUMMY Upload score.");
   }

   public void LoadScores()
   {
      game.Log.Info("DUMMY Load scores.");
   }

   public bool HasUpdatedFrogKing()
   {
      return m_frogKingUpdated;
   }

   public bool IsFrogKing()
   {
      return m_isFrogKing;
   }
}
