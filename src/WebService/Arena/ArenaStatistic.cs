namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// An arena's live numbers: the jackpot, the players online and the players registered.
	/// </summary>
	public class ArenaStatistic
	{
		public int ArenaId { get; set; }
		public int Jackpot { get; set; }
		public int CCU { get; set; }
		public int Registers { get; set; }
	}
}
