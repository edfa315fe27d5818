namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// A player's results of the last season; Medal is its picture's path under ImageHost.
	/// </summary>
	public class ArenaStatisticsAccount
	{
		public int AccountId { get; set; }
		public string Name { get; set; }
		public int Avatar { get; set; }
		public string Medal { get; set; }
		public int Rank { get; set; }
		public int BestStreak { get; set; }
		public int Win { get; set; }
		public int ChipWon { get; set; }
	}
}
