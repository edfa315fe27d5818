using Com.Obdalio.Data;

namespace Com.Obdalio.View.Popup.Inbox
{
	/// <summary>
	/// The inbox: the received game invitations.
	/// </summary>
	public class InboxPopup : BasePopup
	{
		public override PopupName Name
		{
			get { return PopupName.InboxPopup; }
		}
	}
}
