namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// A row of an arena leaderboard of the current season.
	/// </summary>
	public class ArenaRank
	{
		public int AccountId { get; set; }
		public int Rank { get; set; }
		public string Name { get; set; }
		public int Avatar { get; set; }
		public int ChipWon { get; set; }
	}
}
