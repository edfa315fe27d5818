namespace Com.Obdalio.WebService.Credit
{
	public class CreditManager
	{
		/// <summary>
		/// The player's chips, as the web service last gave them.
		/// </summary>
		public int Chip { get; set; }
	}
}
