namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// An arena: Prizes[i] is the prize for a streak of i + 1 wins; RemainTime is the UTC time, in
	/// seconds, of its next phase.
	/// </summary>
	public class ArenaItem
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public ArenaStatus Status { get; set; }
		public string[] Prizes { get; set; }
		public int Price { get; set; }
		public int Variant { get; set; }
		public string BackgroundImage { get; set; }
		public double RemainTime { get; set; }
	}
}
