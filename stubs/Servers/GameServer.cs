// Stand-in for the game's SmartFox game server (another people's program), in process through the
// Sfs2X stand-in's seam: accepts connections, logs players into the zone (GameConfig.SmartfoxZone)
// with the web service's token, sends the parameters of the shared state, and hands each
// extension request to its part by the client's command prefixes (tables, invitations, chat,
// arena). In-game requests of an online table are recorded and answered by its TableGame.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.InProcess;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox;
using Com.Obdalio.Smartfox.Chat;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Parameter;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.WebService.Account;

namespace Servers
{
	public class GameServer : ISmartFoxServerEndpoint
	{
		private readonly ServerState _state;
		private readonly List<SmartFoxSession> _connected = new List<SmartFoxSession>();
		private readonly List<ServerUser> _users = new List<ServerUser>();
		private readonly Dictionary<string, Action<ServerUser, string, ISFSObject>> _extensions = new Dictionary<string, Action<ServerUser, string, ISFSObject>>();
		private readonly InvitationService _invitations;
		private readonly ArenaMatchmaking _arena;

		public GameServer(ServerState state)
		{
			_state = state;
			Tables = new TableService(state, this);
			_invitations = new InvitationService(this);
			_arena = new ArenaMatchmaking(state, this);
			// Each part gets the requests of its prefix as (the player, the command id after the prefix, the parameters).
			_extensions[TableManager.PREFIX] = (user, id, parameters) => Tables.Handle(user, (TableCommand)short.Parse(id), parameters);
			_extensions[BaseGameManager.PREFIX] = (user, id, parameters) =>
			{
				GameRequests.Add(new RecordedRequest(BaseGameManager.PREFIX + id, parameters));
				if (user.Table != null && user.Table.Game != null)
				{
					user.Table.Game.Handle(user, parameters);
				}
			};
			_extensions[InvitationManager.PREFIX] = (user, id, parameters) => _invitations.Handle(user, (InvitationCommand)short.Parse(id), parameters);
			_extensions[ChatManager.PREFIX] = (user, id, parameters) => RelayChat(user, (ChatCommand)short.Parse(id), parameters);
			_extensions[ArenaManager.PREFIX] = (user, id, parameters) => _arena.Handle(user, (ArenaCommand)short.Parse(id), parameters);
		}

		public TableService Tables { get; private set; }

		/// <summary>The in-game requests of online tables, in the order they came.</summary>
		public List<RecordedRequest> GameRequests { get; } = new List<RecordedRequest>();

		#region ISmartFoxServerEndpoint
		public bool Connect(SmartFoxSession session)
		{
			_connected.Add(session);
			return true;
		}

		public void Login(SmartFoxSession session, string userName, string password, string zoneName, ISFSObject parameters)
		{
			if (zoneName != Model.Instance.GameConfiguration.SmartfoxZone)
			{
				session.SendLoginError("Zone " + zoneName + " does not exist", (short)SmartfoxLoginError.InvalidToken);
				return;
			}
			ServerAccount account = _state.FindByToken(parameters.GetUtfString(SmartfoxLoginKey.Token));
			if (account == null)
			{
				session.SendLoginError("Invalid token", (short)SmartfoxLoginError.InvalidToken);
				return;
			}
			if (_users.Exists(user => user.Account == account && user.Session.IsConnected))
			{
				session.SendLoginError("Already logged in", (short)SmartfoxLoginError.AlreadyLogin);
				return;
			}
			ServerUser loggedIn = new ServerUser(session, account);
			_users.Add(loggedIn);
			Console.Error.WriteLine("[GameServer] login " + account.Profile.Id + " " + account.Profile.Name);
			session.SendLogin();
			SendParameters(loggedIn);
		}

		/// <summary>Every frame: arena matches not answered in time end; the tables' games run.</summary>
		public void Tick()
		{
			_arena.Tick();
			Tables.Tick();
		}

		public void Extension(SmartFoxSession session, string cmd, ISFSObject parameters)
		{
			ServerUser user = _users.Find(u => u.Session == session);
			if (user == null)
			{
				Console.Error.WriteLine("[GameServer] " + cmd + " ignored: not logged in");
				return;
			}
			Console.Error.WriteLine("[GameServer] " + user.Account.Profile.Id + " -> " + cmd + " " + parameters.GetDump());
			foreach (KeyValuePair<string, Action<ServerUser, string, ISFSObject>> extension in _extensions)
			{
				if (cmd.StartsWith(extension.Key, StringComparison.Ordinal))
				{
					extension.Value(user, cmd.Substring(extension.Key.Length), parameters);
					return;
				}
			}
		}

		public void Disconnect(SmartFoxSession session)
		{
			_connected.Remove(session);
			ServerUser user = _users.Find(u => u.Session == session);
			if (user != null)
			{
				LogOut(user);
			}
		}
		#endregion

		/// <summary>Closes every connection from the server's side: each client sees its connection go.</summary>
		public void Stop()
		{
			foreach (ServerUser user in _users.ToArray())
			{
				LogOut(user);
			}
			foreach (SmartFoxSession session in _connected.ToArray())
			{
				session.Drop();
			}
			_connected.Clear();
		}

		#region Users
		public ServerUser FindUser(int accountId)
		{
			return _users.Find(user => user.Account.Profile.Id == accountId && user.Session.IsConnected);
		}

		public void Send(ServerUser user, string cmd, ISFSObject parameters)
		{
			user.Session.SendExtensionResponse(cmd, parameters);
		}

		private void LogOut(ServerUser user)
		{
			_arena.Remove(user);
			_invitations.Remove(user);
			Tables.Remove(user);
			_users.Remove(user);
		}
		#endregion

		/// <summary>A player's profile as the game server sends it (ProfileKey keys).</summary>
		public static ISFSObject ProfileObject(Profile profile)
		{
			ISFSObject data = new SFSObject();
			data.PutInt(ProfileKey.Id, profile.Id);
			data.PutUtfString(ProfileKey.Name, profile.Name);
			data.PutInt(ProfileKey.Avatar, profile.Avatar);
			data.PutUtfString(ProfileKey.FacebookId, profile.FacebookId ?? string.Empty);
			data.PutBool(ProfileKey.IsVip, profile.IsVip);
			data.PutBool(ProfileKey.IsTrial, profile.IsTrial);
			return data;
		}

		private void SendParameters(ServerUser user)
		{
			ISFSObject parameters = new SFSObject();
			foreach (KeyValuePair<string, string> parameter in _state.Seed.Parameters)
			{
				parameters.PutUtfString(parameter.Key, parameter.Value);
			}
			Send(user, SmartfoxParameterManager.PREFIX + (short)ParameterCommand.Update, parameters);
		}

		private void RelayChat(ServerUser user, ChatCommand command, ISFSObject parameters)
		{
			if (command != ChatCommand.PrivateMessage)
			{
				return;
			}
			ServerUser receiver = FindUser(parameters.GetInt(ChatKey.To));
			if (receiver == null)
			{
				return;
			}
			ISFSObject message = new SFSObject();
			message.PutSFSObject(ChatKey.From, ProfileObject(user.Account.Profile));
			message.PutUtfString(ChatKey.Message, parameters.GetUtfString(ChatKey.Message));
			Send(receiver, ChatManager.PREFIX + (short)ChatCommand.PrivateMessage, message);
		}
	}

	/// <summary>A logged-in session and its account; Table is where it sits, null when nowhere.</summary>
	public class ServerUser
	{
		public ServerUser(SmartFoxSession session, ServerAccount account)
		{
			Session = session;
			Account = account;
		}

		public SmartFoxSession Session { get; private set; }
		public ServerAccount Account { get; private set; }
		public ServerTable Table { get; set; }
	}

	/// <summary>An in-game request of an online table, kept as it came.</summary>
	public class RecordedRequest
	{
		public RecordedRequest(string command, ISFSObject parameters)
		{
			Command = command;
			Parameters = parameters;
		}

		public string Command { get; private set; }
		public ISFSObject Parameters { get; private set; }
	}
}
