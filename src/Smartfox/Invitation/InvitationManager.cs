using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Com.Obdalio.View.Notification;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.Smartfox.Invitation
{
	/// <summary>
	/// Game invitations through the game server: sends them, keeps the received ones until they
	/// are answered or out of date (or the player logs out), and has the notifications show a
	/// received invitation and the answer to one sent.
	/// </summary>
	public class InvitationManager
	{
		public const string PREFIX = "i.";

		public List<Invitation> Invitations = new List<Invitation>();

		public event EventHandler InvitationReceivedHandler;
		/// <summary>
		/// An invitation was answered: by the player (it left Invitations), or by the player invited.
		/// </summary>
		public event EventHandler InvitationAnswerHandler;
		public event EventHandler InvitationOutDateHandler;

		public InvitationManager()
		{
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
			WSManager.Instance.LogOutHandler += OnLogOutHandler;
		}

		/// <summary>
		/// Answers a received invitation, which leaves Invitations; accepted, the game server seats
		/// the player at the inviter's table.
		/// </summary>
		public void AnswerInvitation(Invitation invitation, bool isAccepted)
		{
			Invitations.Remove(invitation);
			ISFSObject param = new SFSObject();
			param.PutInt(InvitationKey.Id, invitation.Id);
			param.PutBool(InvitationKey.Accepted, isAccepted);
			SmartfoxManager.Instance.Send(PREFIX + (short)InvitationCommand.Answer, param);
			OnInvitationAnswer();
		}

		/// <summary>
		/// Sends the invitation built by the game's manager ("to" already in it).
		/// </summary>
		protected void SendInvitationParam(int accountId, ISFSObject param)
		{
			SmartfoxManager.Instance.Send(PREFIX + (short)InvitationCommand.Invite, param);
		}

		public virtual void SendGameInvitationOutGame(int toAccountId, bool sameTeam = false)
		{
		}

		public virtual void SendGameInvitationInGame(int toAccountId, bool sameTeam = false)
		{
		}

		private void OnServerResponse(string command, ISFSObject param)
		{
			switch ((InvitationCommand)short.Parse(command))
			{
				case InvitationCommand.Invite:
					Invitation invitation = Invitation.Parse(param);
					Invitations.Add(invitation);
					OnInvitationReceived();
					NotificationManager.Instance.ShowGameInvitation(invitation);
					break;
				case InvitationCommand.Answer:
					OnInvitationAnswer();
					NotificationManager.Instance.ShowInvitationAnswer(Profile.Parse(param.GetSFSObject(InvitationKey.From)), param.GetBool(InvitationKey.Accepted));
					break;
				case InvitationCommand.OutDate:
					Invitations.RemoveAll(invitation => invitation.Id == param.GetInt(InvitationKey.Id));
					OnInvitationOutDate();
					break;
			}
		}

		private void OnLogOutHandler(object sender, EventArgs e)
		{
			Invitations.Clear();
		}

		protected virtual void OnInvitationReceived()
		{
			if (InvitationReceivedHandler != null)
			{
				InvitationReceivedHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnInvitationAnswer()
		{
			if (InvitationAnswerHandler != null)
			{
				InvitationAnswerHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnInvitationOutDate()
		{
			if (InvitationOutDateHandler != null)
			{
				InvitationOutDateHandler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Command ids of the invitations, sent as InvitationManager.PREFIX + id.
	/// </summary>
	public enum InvitationCommand : short
	{
		/// <summary>
		/// Client to server: "to", "v" (byte variant), "b" (bet), "p" (password, optional). Server to
		/// the invited: "id" (int), "v", "b", "p", "from" (the inviter's profile object).
		/// </summary>
		Invite = 0,
		/// <summary>
		/// Client to server: "id", "a" (bool accepted). Server to the inviter: "a", "from".
		/// </summary>
		Answer = 1,
		/// <summary>
		/// Server to the invited: "id" of an invitation no longer valid.
		/// </summary>
		OutDate = 2
	}

	public static class InvitationKey
	{
		public const string Id = "id";
		public const string To = "to";
		public const string Variant = "v";
		public const string Bet = "b";
		public const string Password = "p";
		public const string From = "from";
		public const string Accepted = "a";
	}
}
