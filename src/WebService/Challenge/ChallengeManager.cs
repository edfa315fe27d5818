using System;
using System.Collections.Generic;

namespace Com.Obdalio.WebService.Challenge
{
	public class ChallengeManager
	{
		public List<GameChallengeItem> GameChallengeItems = new List<GameChallengeItem>();

		/// <summary>
		/// Challenges the player can still take or claim.
		/// </summary>
		public int NumberChallenge { get; private set; }

		public event EventHandler LoadChallengeHandler;
		public event EventHandler CompleteChallengeHandler;
		public event EventHandler ReceiveChallengeHandler;
	}
}
