namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// An arena's phase: published (announced), started (entries open), closed (only players
	/// already in play on), ended.
	/// </summary>
	public enum ArenaStatus
	{
		Published = 0,
		Started = 1,
		Closed = 2,
		Ended = 3
	}

	/// <summary>
	/// The player's arena account: still playing, or finished with a reward, a refund or the
	/// jackpot to collect.
	/// </summary>
	public enum ArenaAccountStatus
	{
		PLAYING = 0,
		REWARDED = 1,
		REFUND = 2,
		JACKPOT = 3
	}
}
