namespace Com.Obdalio.WebService
{
	/// <summary>
	/// The web service's paths under GameConfig.WebServiceHost; requests are GETs with their
	/// fields (WSField) in the query.
	/// </summary>
	public static class WSPath
	{
		/// <summary>version, platform -> no data; VersionDropped when the version is dropped.</summary>
		public const string CheckVersion = "config/version";
		/// <summary>no field -> LoginResult of a new guest account (isNew true).</summary>
		public const string GuestLogin = "account/guest";
		/// <summary>token -> LoginResult; Unauthorized for an unknown token.</summary>
		public const string TokenLogin = "account/token";
		/// <summary>token, itemId -> Bonus {itemId, remainTime (seconds, 0 when it can be taken)}.</summary>
		public const string Bonus = "bonus/get";
		/// <summary>token -> FriendList {friends: [FriendInfo], requestsCount}.</summary>
		public const string FriendList = "friend/list";
		/// <summary>token -> GiftStatus {canAcceptGift, canSendGift}.</summary>
		public const string GiftStatus = "gift/status";
		/// <summary>token -> [Mail], the player's messages.</summary>
		public const string Messages = "message/list";
		/// <summary>token -> int, the news the player has not read.</summary>
		public const string UnreadNews = "news/unread";
		/// <summary>token -> int, the chips refunded to the player and not accepted yet.</summary>
		public const string Refund = "refund/total";
		/// <summary>token -> [GameChallengeItem], the challenges the player can still take.</summary>
		public const string Challenges = "challenge/list";
		/// <summary>token -> int, the player's chips.</summary>
		public const string Credit = "account/credit";
		/// <summary>token -> bool, whether the player is VIP.</summary>
		public const string VipStatus = "account/vip";
		/// <summary>token -> ArenaList, the arenas (the first one is the active arena).</summary>
		public const string ArenaList = "arena/list";
		/// <summary>token -> ArenaAccountList, the player's accounts.</summary>
		public const string ArenaAccounts = "arena/accounts";
		/// <summary>token, variantId (comma list) -> ArenaRankList, the player's rows.</summary>
		public const string ArenaRanks = "arena/ranks";
		/// <summary>token, arenaId -> no data; NotEnoughChip when the chips are short.</summary>
		public const string ArenaJoin = "arena/join";
		/// <summary>token, arenaId -> no data.</summary>
		public const string ArenaClaim = "arena/claim";
		/// <summary>token, arenaId -> ArenaMedalList.</summary>
		public const string ArenaMedal = "arena/medal";
		/// <summary>token -> ArenaStatisticList.</summary>
		public const string ArenaStatistics = "arena/statistics";
		/// <summary>token, variantId -> ArenaStatisticsAccountList.</summary>
		public const string ArenaLastSeasonTopRank = "arena/lastseason/top";
		/// <summary>token, variantId -> ArenaRankList.</summary>
		public const string ArenaCurrentSeasonTopRank = "arena/season/top";
		/// <summary>token, variantId -> ArenaRankList.</summary>
		public const string ArenaCurrentSeasonLeaderboard = "arena/season/leaderboard";
	}

	public static class WSField
	{
		public const string Token = "token";
		public const string Version = "version";
		public const string Platform = "platform";
		public const string ItemId = "itemId";
		public const string ArenaId = "arenaId";
		public const string VariantId = "variantId";
	}
}
