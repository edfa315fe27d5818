using System;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Account
{
	public class AccountManager
	{
		/// <summary>
		/// The logged-in player's profile; null while logged out.
		/// </summary>
		public Profile Profile { get; set; }

		/// <summary>
		/// Profile.IsVip changed.
		/// </summary>
		public event EventHandler VipStatusUpdateHandler;

		public void LoadVipStatus()
		{
			WSManager.Instance.Send<bool>(WSPath.VipStatus, new RequestData(), response =>
			{
				// A logout may have come before the answer.
				if (response.Code != ResponseCode.Ok || Profile == null)
				{
					return;
				}
				bool isVip = (bool)response.Data;
				if (isVip != Profile.IsVip)
				{
					Profile.IsVip = isVip;
					OnVipStatusUpdate();
				}
			});
		}

		protected virtual void OnVipStatusUpdate()
		{
			if (VipStatusUpdateHandler != null)
			{
				VipStatusUpdateHandler(this, EventArgs.Empty);
			}
		}
	}
}
