// Stand-in for the data of the game's servers (other people's programs): the shape of seed.json,
// the data the in-process game server and web service start from. No game logic of ours.
// Its parts that the web service serves as they are use the client's own message classes, so the
// JSON names are the ones the client reads (WSJson: camelCase).
using System.Collections.Generic;
using Com.Obdalio.WebService.Account;
using Com.Obdalio.WebService.Arena;
using Com.Obdalio.WebService.Bonus;
using Com.Obdalio.WebService.Challenge;
using Com.Obdalio.WebService.Mail;

namespace Servers
{
	public class SeedData
	{
		/// <summary>The game server's parameters, sent after login: name -> text value.</summary>
		public Dictionary<string, string> Parameters { get; set; }
		/// <summary>App versions the version check answers VersionDropped to.</summary>
		public List<string> DroppedVersions { get; set; }
		/// <summary>What a new guest account starts with.</summary>
		public SeedGuest Guest { get; set; }
		public List<ServerAccount> Accounts { get; set; }
		/// <summary>Account ids every player has as friends (less himself).</summary>
		public List<int> Friends { get; set; }
		public SeedInbox Inbox { get; set; }
		public List<Bonus> Bonuses { get; set; }
		public List<GameChallengeItem> Challenges { get; set; }
		/// <summary>Names of the bots that take free seats on play with bot.</summary>
		public List<string> Bots { get; set; }
		public List<ArenaItem> Arenas { get; set; }
		public List<ArenaStatistic> ArenaStatistics { get; set; }
		/// <summary>Current season leaderboard by variant id.</summary>
		public Dictionary<int, List<ArenaRank>> ArenaRanks { get; set; }
		/// <summary>Last season's results by variant id.</summary>
		public Dictionary<int, List<ArenaStatisticsAccount>> LastSeason { get; set; }
		/// <summary>Medal pictures by rank band (the REWARD_MEDAL_RANK keys).</summary>
		public Dictionary<int, string> Medals { get; set; }
		/// <summary>Milliseconds a found arena match waits for the answer.</summary>
		public int MatchReadyTime { get; set; }
	}

	public class SeedGuest
	{
		public string Name { get; set; }
		public int Avatar { get; set; }
		public int Chip { get; set; }
	}

	/// <summary>An account of the web service, as seeded and as created for a guest.</summary>
	public class ServerAccount
	{
		public string Token { get; set; }
		public int Chip { get; set; }
		public int OnlineTime { get; set; }
		public Profile Profile { get; set; }
		public List<ArenaAccount> ArenaAccounts { get; set; }
	}

	public class SeedInbox
	{
		public int FriendRequests { get; set; }
		public bool CanAcceptGift { get; set; }
		public bool CanSendGift { get; set; }
		public int UnreadNews { get; set; }
		public int TotalRefund { get; set; }
		public List<Mail> Messages { get; set; }
	}
}
