namespace Com.Obdalio.Smartfox.Game
{
	/// <summary>
	/// Command ids of the game extension, sent and received as BaseGameManager.PREFIX + id
	/// (for example "g6"). The Rami ones start at 20.
	/// </summary>
	public enum GameCommand : short
	{
		PlayerJoin = 1,
		PlayerLeave = 2,
		GameStart = 3,
		RoundStart = 4,
		PlayerActive = 5,
		PlayerAction = 6,
		RoundEnd = 7,
		GameEnd = 8,
		Reconnect = 9,
		RamiDrawPlayerAction = 20,
		RamiBuyback = 21,
		RamiWinRami = 22,
		RamiFailAction = 23,
		RamiLeaveBot = 24
	}
}
