// Stand-in for the game's web service (another people's program), in process: answers the
// client's GET requests under GameConfig.WebServiceHost from the shared state. Paths, fields and
// the answers' JSON are the client's own (WSPath, WSField, WSJson and its message classes). No game
// logic of ours.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Web;
using UnityEngine;
using Com.Obdalio.Utils;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Account;
using Com.Obdalio.WebService.Arena;
using Com.Obdalio.WebService.Bonus;

namespace Servers
{
	public class WebService
	{
		private readonly ServerState _state;
		private readonly string _baseUrl;
		/// <summary>When the web service started, on the frame clock.</summary>
		private readonly float _startTime = Time.time;
		private readonly Dictionary<string, Func<NameValueCollection, WebAnswer>> _publicPaths = new Dictionary<string, Func<NameValueCollection, WebAnswer>>();
		private readonly Dictionary<string, Func<NameValueCollection, ServerAccount, WebAnswer>> _accountPaths = new Dictionary<string, Func<NameValueCollection, ServerAccount, WebAnswer>>();

		public WebService(ServerState state, string baseUrl)
		{
			_state = state;
			_baseUrl = baseUrl;
			_publicPaths[WSPath.CheckVersion] = CheckVersion;
			_publicPaths[WSPath.GuestLogin] = GuestLogin;
			_publicPaths[WSPath.TokenLogin] = TokenLogin;
			_accountPaths[WSPath.Bonus] = GetBonus;
			_accountPaths[WSPath.ArenaList] = ArenaListOf;
			AddAccountPath(WSPath.Credit, account => account.Chip);
			_accountPaths[WSPath.ArenaAccounts] = ArenaAccountsOf;
			_accountPaths[WSPath.ArenaRanks] = ArenaOwnRanks;
			_accountPaths[WSPath.ArenaJoin] = ArenaJoin;
			_accountPaths[WSPath.ArenaClaim] = ArenaClaim;
			AddAccountPath(WSPath.ArenaMedal, account => new ArenaMedalList { Medals = _state.Seed.Medals });
			AddAccountPath(WSPath.ArenaStatistics, account => new ArenaStatisticList { StatisticList = _state.Seed.ArenaStatistics.ToDictionary(statistic => statistic.ArenaId) });
			_accountPaths[WSPath.ArenaLastSeasonTopRank] = ArenaLastSeason;
			_accountPaths[WSPath.ArenaCurrentSeasonTopRank] = ArenaTopRank;
			_accountPaths[WSPath.ArenaCurrentSeasonLeaderboard] = ArenaLeaderboard;
			InboxService.Register(this, state);
		}

		/// <summary>A path that needs the player's token (InboxService's too); it answers Ok with its data.</summary>
		public void AddAccountPath(string path, Func<ServerAccount, object> data)
		{
			_accountPaths[path] = (query, account) => new WebAnswer(ResponseCode.Ok, data(account));
		}

		/// <summary>The handler of the URLs under the web service's base.</summary>
		public WebResponse Handle(WebRequestInfo request)
		{
			string rest = request.Url.Substring(_baseUrl.Length);
			int queryStart = rest.IndexOf('?');
			string path = queryStart < 0 ? rest : rest.Substring(0, queryStart);
			NameValueCollection query = HttpUtility.ParseQueryString(queryStart < 0 ? string.Empty : rest.Substring(queryStart + 1));
			Console.Error.WriteLine("[WebService] " + request.Method + " " + path);

			WebAnswer answer;
			Func<NameValueCollection, WebAnswer> publicPath;
			Func<NameValueCollection, ServerAccount, WebAnswer> accountPath;
			if (_publicPaths.TryGetValue(path, out publicPath))
			{
				answer = publicPath(query);
			}
			else if (_accountPaths.TryGetValue(path, out accountPath))
			{
				ServerAccount account = _state.FindByToken(query[WSField.Token]);
				answer = account == null ? new WebAnswer(ResponseCode.Unauthorized) : accountPath(query, account);
			}
			else
			{
				return new WebResponse { StatusCode = 404, Text = "Not found: " + path };
			}

			Dictionary<string, object> body = new Dictionary<string, object>();
			body[WSJson.Code] = (int)answer.Code;
			body[WSJson.Data] = answer.Data;
			return new WebResponse { Text = JsonSerializer.Serialize(body, WSJson.Options) };
		}

		#region Paths
		private WebAnswer CheckVersion(NameValueCollection query)
		{
			string version = query[WSField.Version];
			bool dropped = _state.Seed.DroppedVersions != null && _state.Seed.DroppedVersions.Contains(version);
			return new WebAnswer(dropped ? ResponseCode.VersionDropped : ResponseCode.Ok);
		}

		private WebAnswer GuestLogin(NameValueCollection query)
		{
			return new WebAnswer(ResponseCode.Ok, LoginResultOf(_state.CreateGuest(), true));
		}

		private WebAnswer TokenLogin(NameValueCollection query)
		{
			ServerAccount account = _state.FindByToken(query[WSField.Token]);
			if (account == null)
			{
				return new WebAnswer(ResponseCode.Unauthorized);
			}
			return new WebAnswer(ResponseCode.Ok, LoginResultOf(account, false));
		}
		#endregion

		#region Inbox sources
		/// <summary>The seed's bonus of that item (the wheel is item 1); NotFound for another item.</summary>
		private WebAnswer GetBonus(NameValueCollection query, ServerAccount account)
		{
			int itemId = int.Parse(query[WSField.ItemId]);
			Bonus bonus = (_state.Seed.Bonuses ?? new List<Bonus>()).Find(item => item.ItemId == itemId);
			return bonus == null ? new WebAnswer(ResponseCode.NotFound) : new WebAnswer(ResponseCode.Ok, bonus);
		}
		#endregion

		#region Arena
		/// <summary>
		/// The seed's arenas, the first one active; the seed gives each one's next phase in seconds
		/// from the start, counted on the frame clock; the client reads it as a UTC time in seconds.
		/// </summary>
		private WebAnswer ArenaListOf(NameValueCollection query, ServerAccount account)
		{
			List<ArenaItem> arenas = _state.Seed.Arenas.Select(arena => new ArenaItem
			{
				Id = arena.Id,
				Name = arena.Name,
				Status = arena.Status,
				Prizes = arena.Prizes,
				Price = arena.Price,
				Variant = arena.Variant,
				BackgroundImage = arena.BackgroundImage,
				RemainTime = DateTimeUtils.ToSecond(DateTime.UtcNow) + arena.RemainTime - (Time.time - _startTime)
			}).ToList();
			return new WebAnswer(ResponseCode.Ok, new ArenaList { Arenas = arenas });
		}

		/// <summary>The player's accounts; one still playing carries the prize its streak has reached.</summary>
		private WebAnswer ArenaAccountsOf(NameValueCollection query, ServerAccount account)
		{
			foreach (ArenaAccount arenaAccount in account.ArenaAccounts.Where(item => item.Status == ArenaAccountStatus.PLAYING))
			{
				arenaAccount.Reward = PrizeOf(arenaAccount);
			}
			return new WebAnswer(ResponseCode.Ok, new ArenaAccountList { Accounts = account.ArenaAccounts });
		}

		/// <summary>Takes the arena's price from the chips and opens the player's account there.</summary>
		private WebAnswer ArenaJoin(NameValueCollection query, ServerAccount account)
		{
			int arenaId = int.Parse(query[WSField.ArenaId]);
			ArenaItem arena = _state.Seed.Arenas.Find(item => item.Id == arenaId);
			if (arena == null)
			{
				return new WebAnswer(ResponseCode.NotFound);
			}
			if (arena.Status != ArenaStatus.Started || account.ArenaAccounts.Exists(item => item.ArenaId == arenaId))
			{
				return new WebAnswer(ResponseCode.Error);
			}
			if (account.Chip < arena.Price)
			{
				return new WebAnswer(ResponseCode.NotEnoughChip);
			}
			account.Chip -= arena.Price;
			account.ArenaAccounts.Add(new ArenaAccount { ArenaId = arenaId, Streak = 0, Status = ArenaAccountStatus.PLAYING, Reward = 0 });
			ArenaStatistic statistic = _state.Seed.ArenaStatistics.Find(item => item.ArenaId == arenaId);
			if (statistic != null)
			{
				statistic.Registers++;
			}
			_state.SaveAccounts();
			return new WebAnswer(ResponseCode.Ok);
		}

		/// <summary>
		/// Pays the account's reward (while still playing: the prize of its streak) and closes the
		/// account.
		/// </summary>
		private WebAnswer ArenaClaim(NameValueCollection query, ServerAccount account)
		{
			int arenaId = int.Parse(query[WSField.ArenaId]);
			ArenaAccount arenaAccount = account.ArenaAccounts.Find(item => item.ArenaId == arenaId);
			ArenaItem arena = _state.Seed.Arenas.Find(item => item.Id == arenaId);
			if (arenaAccount == null || arena == null)
			{
				return new WebAnswer(ResponseCode.NotFound);
			}
			account.Chip += arenaAccount.Status == ArenaAccountStatus.PLAYING ? PrizeOf(arenaAccount) : arenaAccount.Reward;
			account.ArenaAccounts.Remove(arenaAccount);
			_state.SaveAccounts();
			return new WebAnswer(ResponseCode.Ok);
		}

		/// <summary>The prize of the streak a playing account has reached (0 before its first win).</summary>
		private int PrizeOf(ArenaAccount arenaAccount)
		{
			string[] prizes = _state.Seed.Arenas.Find(item => item.Id == arenaAccount.ArenaId).Prizes;
			return arenaAccount.Streak > 0 ? int.Parse(prizes[Math.Min(arenaAccount.Streak, prizes.Length) - 1]) : 0;
		}

		private WebAnswer ArenaLastSeason(NameValueCollection query, ServerAccount account)
		{
			List<ArenaStatisticsAccount> list;
			_state.Seed.LastSeason.TryGetValue(int.Parse(query[WSField.VariantId]), out list);
			return new WebAnswer(ResponseCode.Ok, new ArenaStatisticsAccountList { ListStatisticsAccount = list ?? new List<ArenaStatisticsAccount>() });
		}

		/// <summary>The first three rows of the variant's current season.</summary>
		private WebAnswer ArenaTopRank(NameValueCollection query, ServerAccount account)
		{
			return new WebAnswer(ResponseCode.Ok, new ArenaRankList { ArenaRanks = Ranks(int.Parse(query[WSField.VariantId])).Take(3).ToList() });
		}

		/// <summary>The variant's current season, with the player's own row (last when the seed has none).</summary>
		private WebAnswer ArenaLeaderboard(NameValueCollection query, ServerAccount account)
		{
			List<ArenaRank> ranks = Ranks(int.Parse(query[WSField.VariantId]));
			if (!ranks.Exists(rank => rank.AccountId == account.Profile.Id))
			{
				ranks.Add(new ArenaRank { AccountId = account.Profile.Id, Rank = ranks.Count + 1, Name = account.Profile.Name, Avatar = account.Profile.Avatar, ChipWon = 0 });
			}
			return new WebAnswer(ResponseCode.Ok, new ArenaRankList { ArenaRanks = ranks });
		}

		/// <summary>The player's rows in the leaderboards of the variants asked for (none where he has no rank).</summary>
		private WebAnswer ArenaOwnRanks(NameValueCollection query, ServerAccount account)
		{
			List<ArenaRank> own = new List<ArenaRank>();
			foreach (string variantId in (query[WSField.VariantId] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				own.AddRange(Ranks(int.Parse(variantId)).Where(rank => rank.AccountId == account.Profile.Id));
			}
			return new WebAnswer(ResponseCode.Ok, new ArenaRankList { ArenaRanks = own });
		}

		private List<ArenaRank> Ranks(int variantId)
		{
			List<ArenaRank> ranks;
			_state.Seed.ArenaRanks.TryGetValue(variantId, out ranks);
			return new List<ArenaRank>(ranks ?? new List<ArenaRank>());
		}
		#endregion

		private static LoginResult LoginResultOf(ServerAccount account, bool isNew)
		{
			LoginResult result = new LoginResult();
			result.Token = account.Token;
			result.IsNew = isNew;
			result.Profile = account.Profile;
			result.Chip = account.Chip;
			result.OnlineTime = account.OnlineTime;
			return result;
		}

		private class WebAnswer
		{
			public WebAnswer(ResponseCode code, object data = null)
			{
				Code = code;
				Data = data;
			}

			public ResponseCode Code { get; private set; }
			public object Data { get; private set; }
		}
	}
}
