// Stand-in for another player's game client (someone else's program), for runs and tests: a second
// SmartFox session on the in-process game server, logged in with an account's token, that a run
// drives directly (send requests, read the server's answers and pushes). No game logic of ours.
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox;

namespace Servers
{
	public class PlayerSession
	{
		private readonly SmartFox _client;
		/// <summary>Every extension response the server sent to this session, in order.</summary>
		private readonly List<Received> _received = new List<Received>();

		internal PlayerSession(ServerAccount account)
		{
			Account = account;
			// Events come at once, in the order the server sends them.
			_client = new SmartFox();
			_client.ThreadSafeMode = false;
			_client.AddEventListener(SFSEvent.EXTENSION_RESPONSE, evt => _received.Add(new Received((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"])));
			_client.Connect(Model.Instance.GameConfiguration.SmartfoxHost, Model.Instance.GameConfiguration.SmartfoxPort);
			ISFSObject login = new SFSObject();
			login.PutUtfString(SmartfoxLoginKey.Token, account.Token);
			_client.Send(new LoginRequest(string.Empty, string.Empty, Model.Instance.GameConfiguration.SmartfoxZone, login));
		}

		/// <summary>The account the session is logged in with (its Profile.Id is the id others invite).</summary>
		public ServerAccount Account { get; private set; }

		/// <summary>Sends an extension request, e.g. TableManager.PREFIX + (short)TableCommand.PlayNow.</summary>
		public void Send(string command, ISFSObject parameters)
		{
			_client.Send(new ExtensionRequest(command, parameters));
		}

		/// <summary>The last response with this command, or null.</summary>
		public ISFSObject Last(string command)
		{
			Received last = _received.FindLast(received => received.Command == command);
			return last == null ? null : last.Parameters;
		}

		/// <summary>One extension response the session got: its command and parameters.</summary>
		private class Received
		{
			public Received(string command, ISFSObject parameters)
			{
				Command = command;
				Parameters = parameters;
			}

			public string Command { get; private set; }
			public ISFSObject Parameters { get; private set; }
		}
	}
}
