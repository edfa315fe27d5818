/*
 * Shows one received invitation as a row and sends the player's accept or deny for it to the
 * invitation manager. UpdateData keeps the invitation for the two buttons, adds their events, and
 * hands the inviter's name to the subclass.
 */
using UnityEngine.UI;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Popup.Inbox.InvitationRequest
{
	/// <summary>
	/// A row of the inbox for a received game invitation, with its accept and deny buttons; the
	/// game's subclass writes its text.
	/// </summary>
	public abstract class InvitationRequestItem : BaseView
	{
		public Text Content;
		public EnhancedButton AcceptButton;
		public EnhancedButton DenyButton;

		private Invitation _invitation;

		public void UpdateData(Invitation invitation)
		{
			_invitation = invitation;
			AddEvent();
			GetInvitationContent(invitation, invitation.Profile.Name);
		}

		protected abstract void GetInvitationContent(Invitation invitation, string playerName);

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			AcceptButton.ClickHandler += OnClickAcceptButtonHandler;
			DenyButton.ClickHandler += OnClickDenyButtonHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			AcceptButton.ClickHandler -= OnClickAcceptButtonHandler;
			DenyButton.ClickHandler -= OnClickDenyButtonHandler;
		}

		/// <summary>
		/// The row does not remove itself. InboxPopup rebuilds its rows on InvitationAnswerHandler.
		/// </summary>
		private void OnClickAcceptButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.InvitationManager.AnswerInvitation(_invitation, true);
		}

		private void OnClickDenyButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.InvitationManager.AnswerInvitation(_invitation, false);
		}
	}
}
