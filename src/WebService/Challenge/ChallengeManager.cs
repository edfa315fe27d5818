/*
 * Keeps the player's challenge list in step with the web service. LoadChallenges sends the request
 * and, in its callback, compares the answer with the list it replaces by Id and swaps it in. It
 * then raises CompleteChallengeHandler if an old Id is gone, ReceiveChallengeHandler if a new Id
 * appeared, and LoadChallengeHandler on every Ok answer. Any other code leaves the list as it was
 * and raises nothing.
 */
using System;
using System.Collections.Generic;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Challenge
{
	public class ChallengeManager
	{
		/// <summary>
		/// The challenges the player can still take.
		/// </summary>
		public List<GameChallengeItem> GameChallengeItems = new List<GameChallengeItem>();

		public int NumberChallenge
		{
			get { return GameChallengeItems.Count; }
		}

		public event EventHandler LoadChallengeHandler;
		/// <summary>
		/// A challenge left the list: the player completed it.
		/// </summary>
		public event EventHandler CompleteChallengeHandler;
		/// <summary>
		/// A new challenge came.
		/// </summary>
		public event EventHandler ReceiveChallengeHandler;

		public void LoadChallenges()
		{
			WSManager.Instance.Send<List<GameChallengeItem>>(WSPath.Challenges, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				List<GameChallengeItem> items = (List<GameChallengeItem>)response.Data;
				List<GameChallengeItem> old = GameChallengeItems;
				// Both checks compare by Id only. Old {1,2} and new {2,3} set both flags, while a
				// challenge whose other members changed sets neither.
				bool isCompleted = old.Exists(item => !items.Exists(challenge => challenge.Id == item.Id));
				bool isReceived = items.Exists(challenge => !old.Exists(item => item.Id == challenge.Id));
				// The list is swapped before any event is raised, so handlers already read the new
				// list and NumberChallenge.
				GameChallengeItems = items;
				if (isCompleted)
				{
					OnCompleteChallenge();
				}
				if (isReceived)
				{
					OnReceiveChallenge();
				}
				OnLoadChallenge();
			});
		}

		protected virtual void OnLoadChallenge()
		{
			if (LoadChallengeHandler != null)
			{
				LoadChallengeHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnCompleteChallenge()
		{
			if (CompleteChallengeHandler != null)
			{
				CompleteChallengeHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnReceiveChallenge()
		{
			if (ReceiveChallengeHandler != null)
			{
				ReceiveChallengeHandler(this, EventArgs.Empty);
			}
		}
	}
}
