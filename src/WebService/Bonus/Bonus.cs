namespace Com.Obdalio.WebService.Bonus
{
	/// <summary>
	/// A timed bonus (item 1 is the wheel): seconds until it can be taken, 0 when it can.
	/// </summary>
	public class Bonus
	{
		public int ItemId { get; set; }
		public int RemainTime { get; set; }
	}
}
