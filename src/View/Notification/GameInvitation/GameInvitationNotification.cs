using System.Collections;
using UnityEngine.UI;

namespace Com.Obdalio.View.Notification.GameInvitation
{
	/// <summary>
	/// The notification of a received game invitation; its data is a Hashtable with "variant"
	/// (sbyte), "bet", "password" and "profile" (the inviter's Profile).
	/// </summary>
	public class GameInvitationNotification : BaseView
	{
		public Text Content;

		protected Hashtable InvitationData;

		public virtual void UpdateData(object data)
		{
			InvitationData = data as Hashtable;
		}

		/// <summary>
		/// The bet as the notification shows it.
		/// </summary>
		protected string GetChipInfo(int bet)
		{
			return bet.ToString();
		}
	}
}
