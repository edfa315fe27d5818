using UnityEngine.UI;
using Com.Obdalio.Smartfox.Invitation;

namespace Com.Obdalio.View.Popup.Inbox.InvitationRequest
{
	/// <summary>
	/// A row of the inbox for a received game invitation; the game's subclass writes its text.
	/// </summary>
	public abstract class InvitationRequestItem : BaseView
	{
		public Text Content;

		protected abstract void GetInvitationContent(Invitation invitation, string playerName);
	}
}
