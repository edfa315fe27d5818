using System;
using System.Collections;
using UnityEngine.UI;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Notification.GameInvitation
{
	/// <summary>
	/// The notification of a received game invitation, with its accept and deny buttons; the
	/// game's subclass writes its text from UpdateData's Hashtable: "variant" (sbyte), "bet" and
	/// "profile" (the inviter's Profile). It goes once its invitation is answered or out of date.
	/// </summary>
	public class GameInvitationNotification : BaseView
	{
		public Text Content;
		public EnhancedButton AcceptButton;
		public EnhancedButton DenyButton;

		private Invitation _invitation;

		public void Show(Invitation invitation)
		{
			_invitation = invitation;
			gameObject.SetActive(true);
			transform.SetAsLastSibling();
			AddEvent();
			Hashtable data = new Hashtable();
			data.Add("variant", invitation.Variant);
			data.Add("bet", invitation.Bet);
			data.Add("profile", invitation.Profile);
			UpdateData(data);
		}

		public virtual void UpdateData(object data)
		{
		}

		/// <summary>
		/// The bet as the notification shows it.
		/// </summary>
		protected string GetChipInfo(int bet)
		{
			return bet.ToString();
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			AcceptButton.ClickHandler += OnClickAcceptButtonHandler;
			DenyButton.ClickHandler += OnClickDenyButtonHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler += OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler += OnInvitationsChangeHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			AcceptButton.ClickHandler -= OnClickAcceptButtonHandler;
			DenyButton.ClickHandler -= OnClickDenyButtonHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler -= OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler -= OnInvitationsChangeHandler;
		}

		private void Hide()
		{
			RemoveEvent();
			gameObject.SetActive(false);
		}

		private void OnClickAcceptButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			Hide();
			GlobalManager.InvitationManager.AnswerInvitation(_invitation, true);
		}

		private void OnClickDenyButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			Hide();
			GlobalManager.InvitationManager.AnswerInvitation(_invitation, false);
		}

		/// <summary>
		/// Answered from the inbox, or out of date: the notification goes.
		/// </summary>
		private void OnInvitationsChangeHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.InvitationManager.Invitations.Contains(_invitation))
			{
				Hide();
			}
		}
	}
}
