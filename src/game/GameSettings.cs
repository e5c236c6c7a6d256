/*
 * Holds the persisted player settings and a queue of hint ids. Reset sets the defaults, Init also
 * fills the queue, and GetNextHint takes hints from the front, refilling and shuffling the queue
 * once it empties.
 */
using System;
using System.Collections.Generic;

namespace game
{
	public class GameSettings
	{
		public GameSettings()
		{
			hintIds = new List<int>();
			Reset();
		}
		
		public int hiscore { get; set; }
		public int totalScore { get; set; }
		
		public int gameCount { get; set; }
		
		public Volume musicVolume { get; set; }
		public Volume sfxVolume { get; set; }
		
		public bool autoLogin { get; set; }
		
		public bool lighting { get; set; }
	
		public bool frogKing { get; set; }
		
		public DateTime frogKingDate { get; set; }
		
		public List<int> hintIds { get; set; }

		public void Init()
		{
			Reset();

			PopulateHintList();
		}

		/// <summary>
		/// Expects a non-empty list. Taking the last hint triggers an immediate refill, so the list
		/// is never left empty after a call.
		/// </summary>
		public TextId GetNextHint()
		{
			TextId result = (TextId) hintIds[0];
			hintIds.RemoveAt(0);

			if (hintIds.Count == 0)
			{
				PopulateHintList();
				hintIds.Shuffle();
			}

			return result;
		}
		
		void Reset()
		{
			musicVolume = Volume.Full;
			sfxVolume = Volume.Full;
			
			hiscore = 0;
			totalScore = 0;
			gameCount = 1;
			autoLogin = false;
			
			lighting = true;
			
			frogKing = false;
			frogKingDate = new DateTime();
		}

		void PopulateHintList()
		{
			hintIds.Clear();

			// Ids run from 0 up to the value of TextId.Hint15, so the hints must be the first
			// members of the enum.
			int lastHint = (int)TextId.Hint15;

			for (int i = 0; i <= lastHint; ++i)
			{
				hintIds.Add(i);
			}
		}
	}
}
