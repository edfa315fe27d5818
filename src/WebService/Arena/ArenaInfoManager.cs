using System;
using System.Collections.Generic;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// The arenas of the web service and the player's part in the active one (Item): the
	/// account, the statistics, the rank and last season's results.
	/// </summary>
	public class ArenaInfoManager
	{
		private List<ArenaItem> _arenas = new List<ArenaItem>();
		private List<ArenaAccount> _accounts = new List<ArenaAccount>();

		#region Events
		public event EventHandler LoadPublishedArenaCompleteHandler;
		public event EventHandler CompleteLoadArenaHandler;
		public event EventHandler<ArenaRemovedArgs> ArenaRemovedHandler;
		public event EventHandler ActiveArenaRemovedHandler;
		public event EventHandler LoadStaredArenaCompleteHandler;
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
	}
}
