using System;

namespace Com.Obdalio.WebService.Account
{
	public class AccountManager
	{
		/// <summary>
		/// The logged-in player's profile; null while logged out.
		/// </summary>
		public Profile Profile { get; set; }

		public event EventHandler VipStatusUpdateHandler;
	}
}
