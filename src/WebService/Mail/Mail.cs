namespace Com.Obdalio.WebService.Mail
{
	/// <summary>
	/// A message of the player's inbox.
	/// </summary>
	public class Mail
	{
		public int Id { get; set; }
	}
}
