using System.Collections.Generic;

namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// The medal pictures of an arena by rank band (the REWARD_MEDAL_RANK keys).
	/// </summary>
	public class ArenaMedalList
	{
		public Dictionary<int, string> Medals { get; set; }
	}

	/// <summary>
	/// The arenas' statistics by arena id.
	/// </summary>
	public class ArenaStatisticList
	{
		public Dictionary<int, ArenaStatistic> StatisticList { get; set; }
	}

	public class ArenaStatisticsAccountList
	{
		public List<ArenaStatisticsAccount> ListStatisticsAccount { get; set; }
	}

	public class ArenaRankList
	{
		public List<ArenaRank> ArenaRanks { get; set; }
	}

	/// <summary>
	/// The arenas of the web service; the first one is the active arena.
	/// </summary>
	public class ArenaList
	{
		public List<ArenaItem> Arenas { get; set; }
	}

	public class ArenaAccountList
	{
		public List<ArenaAccount> Accounts { get; set; }
	}
}
