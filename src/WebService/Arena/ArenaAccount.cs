namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// The player's entry in an arena.
	/// </summary>
	public class ArenaAccount
	{
		public int ArenaId { get; set; }
		public int Streak { get; set; }
		public ArenaAccountStatus Status { get; set; }
		public int Reward { get; set; }
	}
}
