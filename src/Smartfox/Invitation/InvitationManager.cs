using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Invitation
{
	/// <summary>
	/// Game invitations through the game server: sends them, keeps the received ones until they
	/// are answered or out of date.
	/// </summary>
	public class InvitationManager
	{
		public const string PREFIX = "i.";

		public List<Invitation> Invitations = new List<Invitation>();

		public event EventHandler InvitationReceivedHandler;
		public event EventHandler InvitationAnswerHandler;
		public event EventHandler InvitationOutDateHandler;

		public InvitationManager()
		{
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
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
					Invitations.Add(Invitation.Parse(param));
					OnInvitationReceived();
					break;
				case InvitationCommand.Answer:
					OnInvitationAnswer();
					break;
				case InvitationCommand.OutDate:
					Invitations.RemoveAll(invitation => invitation.Id == param.GetInt(InvitationKey.Id));
					OnInvitationOutDate();
					break;
			}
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
