namespace Com.Obdalio.WebService.Session
{
	public class UserOnlineInfo
	{
		public UserOnlineInfo(int onlineTime)
		{
			OnlineTime = onlineTime;
		}

		/// <summary>
		/// Seconds played before this session; 0 for a new player.
		/// </summary>
		public int OnlineTime { get; private set; }
	}
}
