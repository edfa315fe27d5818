namespace Com.Obdalio.WebService.Session
{
	public class SessionManager
	{
		/// <summary>
		/// Null until the first login.
		/// </summary>
		public UserOnlineInfo UserOnlineInfo { get; set; }
	}
}
