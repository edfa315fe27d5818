namespace Com.Obdalio.Smartfox.Arena
{
	/// <summary>
	/// Command ids of the arena, sent and received as ArenaManager.PREFIX + id.
	/// </summary>
	public enum ArenaCommand : short
	{
		/// <summary>Client: "aid". Server answers StartFinding.</summary>
		FindMatch = 0,
		/// <summary>Client: nothing. Server answers StopFinding.</summary>
		CancelFindMatch = 1,
		/// <summary>Client: "gid", "acc" (bool). Server answers Accepted to an acceptance.</summary>
		Reply = 2,
		/// <summary>Server: finding started.</summary>
		StartFinding = 3,
		/// <summary>Server: finding stopped.</summary>
		StopFinding = 4,
		/// <summary>Server: "gid", "time" (ms left to accept).</summary>
		MatchReady = 5,
		/// <summary>Server: "s" (streak), "pn" (next prize).</summary>
		Accepted = 6,
		/// <summary>Server: nobody declined in time.</summary>
		FindMatchTimeOut = 7,
		/// <summary>Server: "c" (bool, the player finds again).</summary>
		CannotStartMatch = 8,
		/// <summary>Server: "aid".</summary>
		Eliminated = 9,
		/// <summary>Server: the arena asked for does not exist.</summary>
		ArenaNotAvailable = 10,
		/// <summary>Server: the player's streak is at its maximum.</summary>
		PlayerStreakMax = 11,
		/// <summary>Server: "aid".</summary>
		ArenaStarted = 12,
		/// <summary>Server: "aid".</summary>
		ArenaClosed = 13,
		/// <summary>Server: "aid".</summary>
		ArenaEnded = 14,
		/// <summary>Client: nothing. Server: "f" (bool finding).</summary>
		StatusCheck = 15,
		/// <summary>Server: the jackpot changed.</summary>
		UpdateJackpot = 16
	}

	public static class ArenaKey
	{
		public const string ArenaId = "aid";
		public const string GroupId = "gid";
		public const string Accept = "acc";
		public const string Time = "time";
		public const string Streak = "s";
		public const string PrizeNext = "pn";
		public const string IsContinue = "c";
		public const string IsFindingMatch = "f";
	}
}
