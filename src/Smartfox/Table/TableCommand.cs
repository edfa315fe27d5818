namespace Com.Obdalio.Smartfox.Table
{
	/// <summary>
	/// Command ids of the table extension, sent and received as TableManager.PREFIX + id
	/// (for example "t1").
	/// </summary>
	public enum TableCommand : short
	{
		CreateTable = 1,
		PlayNow = 2,
		JoinTable = 3,
		LeaveTable = 4,
		GetTables = 5,
		PlayWithBot = 6,
		KickTable = 7,
		UpdateTableInfo = 8,
		ChangeCreator = 9,
		PlayableWithBot = 10,
		JoinSameIPTable = 11,
		Replay = 12
	}
}
