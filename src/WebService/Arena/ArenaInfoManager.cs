using System;
using System.Collections.Generic;
using Com.Obdalio.Net;
using Com.Obdalio.Smartfox.Arena;

namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// The arenas of the web service and the player's part in the active one (Item): the
	/// account, the statistics, the rank and last season's results. Loaded once the web service
	/// is ready (Load), and again when the game server says an arena started, closed or ended.
	/// </summary>
	public class ArenaInfoManager
	{
		private List<ArenaItem> _arenas = new List<ArenaItem>();
		private List<ArenaAccount> _accounts = new List<ArenaAccount>();
		private bool _isListening;

		#region Events
		/// <summary>
		/// An arena not known before came in published (announced).
		/// </summary>
		public event EventHandler LoadPublishedArenaCompleteHandler;
		public event EventHandler CompleteLoadArenaHandler;
		public event EventHandler<ArenaRemovedArgs> ArenaRemovedHandler;
		public event EventHandler ActiveArenaRemovedHandler;
		public event EventHandler LoadStartedArenaCompleteHandler;
		public event EventHandler LoadClosedArenaCompleteHandler;
		public event EventHandler LoadEndedArenaCompleteHandler;
		#endregion

		/// <summary>
		/// The active arena's id, -1 when there is none.
		/// </summary>
		public int Id
		{
			get { return Item != null ? Item.Id : -1; }
		}

		public ArenaItem Item { get; private set; }

		/// <summary>
		/// The player's account in the active arena, null when the player has not joined it.
		/// </summary>
		public ArenaAccount Account
		{
			get { return Item != null ? _accounts.Find(account => account.ArenaId == Item.Id) : null; }
		}

		public ArenaStatistic Statistic { get; private set; }

		/// <summary>
		/// The player's row of the current season, null when the player has no rank.
		/// </summary>
		public ArenaRank Rank { get; private set; }

		/// <summary>
		/// The player's results of last season in the active arena's variant, null when none.
		/// </summary>
		public ArenaStatisticsAccount LastSeasonStatisticsAccount { get; private set; }

		public int GetArenaCount()
		{
			return _arenas.Count;
		}

		/// <summary>
		/// The leaderboards are kept by game variant.
		/// </summary>
		public int GetVariantId(int variant)
		{
			return variant;
		}

		public string GetArenaName(int variant)
		{
			ArenaItem arena = _arenas.Find(item => item.Variant == variant);
			return arena != null ? arena.Name : string.Empty;
		}

		#region Load
		/// <summary>
		/// Loads the arenas and the player's part in them; called when the web service is ready.
		/// </summary>
		public void Load()
		{
			if (!_isListening)
			{
				_isListening = true;
				ArenaManager.Instance.ArenaStartedHandler += OnArenaStarted;
				ArenaManager.Instance.ArenaClosedHandler += OnArenaClosed;
				ArenaManager.Instance.ArenaEndedHandler += OnArenaEnded;
				ArenaManager.Instance.UpdateArenaJackpot += OnUpdateArenaJackpot;
			}
			LoadArenas(OnCompleteLoadArena);
		}

		public void LoadArenaAccounts(Action onComplete)
		{
			WSManager.Instance.Send<ArenaAccountList>(WSPath.ArenaAccounts, new RequestData(), response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					_accounts = ((ArenaAccountList)response.Data).Accounts;
				}
				onComplete();
			});
		}

		/// <summary>
		/// Loads the player's rank in the leaderboards of the given variants.
		/// </summary>
		public void LoadArenaRanks(int[] variants, Action onComplete)
		{
			RequestData data = new RequestData();
			data.AddField(WSField.VariantId, string.Join(",", variants));
			WSManager.Instance.Send<ArenaRankList>(WSPath.ArenaRanks, data, response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					List<ArenaRank> ranks = ((ArenaRankList)response.Data).ArenaRanks;
					Rank = ranks.Count > 0 ? ranks[0] : null;
				}
				onComplete();
			});
		}

		/// <summary>
		/// Loads the arena list, then, for the active arena, the accounts, its statistic, the
		/// player's rank and last season; then tells which arenas went and which came published.
		/// </summary>
		private void LoadArenas(Action onComplete)
		{
			WSManager.Instance.Send<ArenaList>(WSPath.ArenaList, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					onComplete();
					return;
				}
				List<ArenaItem> previous = _arenas;
				int previousId = Id;
				_arenas = ((ArenaList)response.Data).Arenas;
				Item = _arenas.Count > 0 ? _arenas[0] : null;
				Action onLoaded = () =>
				{
					RaiseChanges(previous, previousId);
					onComplete();
				};
				if (Item == null)
				{
					Statistic = null;
					Rank = null;
					LastSeasonStatisticsAccount = null;
					onLoaded();
					return;
				}
				int variantId = GetVariantId(Item.Variant);
				LoadArenaAccounts(() => LoadStatistic(() => LoadArenaRanks(new int[] { variantId }, () => LoadLastSeason(variantId, onLoaded))));
			});
		}

		private void LoadStatistic(Action onComplete)
		{
			ArenaService.LoadArenaStatistics(response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					ArenaStatistic statistic;
					((ArenaStatisticList)response.Data).StatisticList.TryGetValue(Id, out statistic);
					Statistic = statistic;
				}
				onComplete();
			});
		}

		private void LoadLastSeason(int variantId, Action onComplete)
		{
			ArenaService.LoadLastSeasonTopRank(variantId, response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					int accountId = WSManager.Instance.Account.Profile.Id;
					LastSeasonStatisticsAccount = ((ArenaStatisticsAccountList)response.Data).ListStatisticsAccount.Find(player => player.AccountId == accountId);
				}
				onComplete();
			});
		}

		private void RaiseChanges(List<ArenaItem> previous, int previousId)
		{
			foreach (ArenaItem arena in previous)
			{
				if (!_arenas.Exists(item => item.Id == arena.Id))
				{
					OnArenaRemoved(new ArenaRemovedArgs());
					if (arena.Id == previousId)
					{
						OnActiveArenaRemoved();
					}
				}
			}
			if (_arenas.Exists(item => item.Status == ArenaStatus.Published && !previous.Exists(known => known.Id == item.Id)))
			{
				OnLoadPublishedArenaComplete();
			}
		}
		#endregion

		#region Game server
		private void OnArenaStarted(object sender, ArenaStartedArgs e)
		{
			LoadArenas(OnLoadStartedArenaComplete);
		}

		private void OnArenaClosed(object sender, ArenaClosedArgs e)
		{
			LoadArenas(OnLoadClosedArenaComplete);
		}

		private void OnArenaEnded(object sender, ArenaEndedArgs e)
		{
			LoadArenas(OnLoadEndedArenaComplete);
		}

		private void OnUpdateArenaJackpot(object sender, EventArgs e)
		{
			LoadStatistic(() => { });
		}
		#endregion

		#region Raise
		protected virtual void OnLoadPublishedArenaComplete()
		{
			if (LoadPublishedArenaCompleteHandler != null)
			{
				LoadPublishedArenaCompleteHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnCompleteLoadArena()
		{
			if (CompleteLoadArenaHandler != null)
			{
				CompleteLoadArenaHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnArenaRemoved(ArenaRemovedArgs e)
		{
			if (ArenaRemovedHandler != null)
			{
				ArenaRemovedHandler(this, e);
			}
		}

		protected virtual void OnActiveArenaRemoved()
		{
			if (ActiveArenaRemovedHandler != null)
			{
				ActiveArenaRemovedHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnLoadStartedArenaComplete()
		{
			if (LoadStartedArenaCompleteHandler != null)
			{
				LoadStartedArenaCompleteHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnLoadClosedArenaComplete()
		{
			if (LoadClosedArenaCompleteHandler != null)
			{
				LoadClosedArenaCompleteHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnLoadEndedArenaComplete()
		{
			if (LoadEndedArenaCompleteHandler != null)
			{
				LoadEndedArenaCompleteHandler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
