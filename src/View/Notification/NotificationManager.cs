namespace Com.Obdalio.View.Notification
{
	/// <summary>
	/// Shows the notifications that come while the player is elsewhere, such as a game invitation.
	/// </summary>
	public class NotificationManager
	{
		public static readonly NotificationManager Instance = new NotificationManager();

		public NotificationManager()
		{
		}

		public bool IsShowingNotification { get; private set; }
	}
}
