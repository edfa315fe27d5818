/*
 * Shows one row for each invitation held by the invitation manager. Every invitation event
 * (received, answered, out of date) rebuilds the whole list, and a table join hides the popup. The
 * events are added only while the popup is shown, so the list can be out of date while it is
 * hidden. Each show therefore rebuilds the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.View.Popup.Inbox.InvitationRequest;

namespace Com.Obdalio.View.Popup.Inbox
{
	/// <summary>
	/// The inbox: the received game invitations, a copy of BaseInvitationRequestItem each under
	/// Content, kept up to date while shown. Joining a table (an accepted invitation) closes it.
	/// </summary>
	public class InboxPopup : BasePopup
	{
		public RectTransform Content;
		public InvitationRequestItem BaseInvitationRequestItem;

		private readonly List<InvitationRequestItem> _items = new List<InvitationRequestItem>();

		public override PopupName Name
		{
			get { return PopupName.InboxPopup; }
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.InvitationManager.InvitationReceivedHandler += OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler += OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler += OnInvitationsChangeHandler;
			GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.InvitationManager.InvitationReceivedHandler -= OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler -= OnInvitationsChangeHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler -= OnInvitationsChangeHandler;
			GlobalManager.TableManager.TableJoinHandler -= OnTableJoinHandler;
		}

		protected override void OnShow()
		{
			base.OnShow();
			AnalyticsHelper.Instance.TrackInboxOpenScreen();
			ShowInvitations();
		}

		/// <summary>
		/// The old rows are destroyed and one new row is made for each invitation, in the manager's
		/// order, so the rows always follow its list.
		/// </summary>
		private void ShowInvitations()
		{
			foreach (InvitationRequestItem item in _items)
			{
				Destroy(item.gameObject);
			}
			_items.Clear();
			for (int i = 0; i < GlobalManager.InvitationManager.Invitations.Count; i++)
			{
				// The row is a copy of the template, activated whatever the template's own state,
				// and named by its index.
				InvitationRequestItem item = Instantiate(BaseInvitationRequestItem, Content);
				item.name = "InvitationRequestItem" + i;
				item.gameObject.SetActive(true);
				item.UpdateData(GlobalManager.InvitationManager.Invitations[i]);
				_items.Add(item);
			}
		}

		private void OnInvitationsChangeHandler(object sender, EventArgs e)
		{
			ShowInvitations();
		}

		private void OnTableJoinHandler(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}
	}
}
