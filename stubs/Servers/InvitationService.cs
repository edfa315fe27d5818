// Stand-in for the game server's invitation extension (other people's program): relays a game
// invitation to the invited player's session, and the answer back to the inviter; an accepted
// invitation seats the invited player at the inviter's table. Ids and keys are the client's
// (InvitationCommand, InvitationKey). No game logic of ours.
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Table;

namespace Servers
{
	public class InvitationService
	{
		private readonly GameServer _server;
		private readonly List<Pending> _pending = new List<Pending>();
		private int _lastId;

		public InvitationService(GameServer server)
		{
			_server = server;
		}

		public void Handle(ServerUser user, InvitationCommand command, ISFSObject parameters)
		{
			switch (command)
			{
				case InvitationCommand.Invite:
					ServerUser invited = _server.FindUser(parameters.GetInt(InvitationKey.To));
					if (invited == null)
					{
						return;
					}
					Pending invitation = new Pending(++_lastId, user, invited);
					_pending.Add(invitation);
					ISFSObject sent = new SFSObject();
					sent.PutInt(InvitationKey.Id, invitation.Id);
					sent.PutByte(InvitationKey.Variant, parameters.GetByte(InvitationKey.Variant));
					sent.PutInt(InvitationKey.Bet, parameters.GetInt(InvitationKey.Bet));
					if (parameters.ContainsKey(InvitationKey.Password))
					{
						sent.PutUtfString(InvitationKey.Password, parameters.GetUtfString(InvitationKey.Password));
					}
					sent.PutSFSObject(InvitationKey.From, GameServer.ProfileObject(user.Account.Profile));
					_server.Send(invited, Command(InvitationCommand.Invite), sent);
					break;
				case InvitationCommand.Answer:
					Pending answered = _pending.Find(p => p.Id == parameters.GetInt(InvitationKey.Id) && p.Invited == user);
					if (answered == null)
					{
						return;
					}
					_pending.Remove(answered);
					bool accepted = parameters.GetBool(InvitationKey.Accepted);
					ISFSObject answer = new SFSObject();
					answer.PutBool(InvitationKey.Accepted, accepted);
					answer.PutSFSObject(InvitationKey.From, GameServer.ProfileObject(user.Account.Profile));
					_server.Send(answered.Inviter, Command(InvitationCommand.Answer), answer);
					ServerTable table = answered.Inviter.Table;
					if (accepted && user.Table == null && table != null && table.HasFreeSeat)
					{
						_server.Tables.Seat(user, table, TableCommand.JoinTable);
					}
					break;
			}
		}

		/// <summary>The player is gone: the invitations he sent are out of date, those he got are dropped.</summary>
		public void Remove(ServerUser user)
		{
			foreach (Pending invitation in _pending.FindAll(p => p.Inviter == user))
			{
				ISFSObject outDate = new SFSObject();
				outDate.PutInt(InvitationKey.Id, invitation.Id);
				_server.Send(invitation.Invited, Command(InvitationCommand.OutDate), outDate);
			}
			_pending.RemoveAll(p => p.Inviter == user || p.Invited == user);
		}

		private static string Command(InvitationCommand command)
		{
			return InvitationManager.PREFIX + (short)command;
		}

		private class Pending
		{
			public Pending(int id, ServerUser inviter, ServerUser invited)
			{
				Id = id;
				Inviter = inviter;
				Invited = invited;
			}

			public int Id { get; private set; }
			public ServerUser Inviter { get; private set; }
			public ServerUser Invited { get; private set; }
		}
	}
}
