// Part of the stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): the in-process seam that
// replaces the network between the client (Sfs2X.SmartFox) and a game server living in the same
// process (the server stand-in of stubs/Servers, which the client cannot reference).
//
// - A server implements ISmartFoxServerEndpoint and registers itself:
//       SmartFoxServerRegistry.Register(host, port, endpoint);   // Unregister(host, port) to stop
// - SmartFox.Connect(host, port) finds it, opens a SmartFoxSession and calls endpoint.Connect;
//   true queues CONNECTION success=true, false (or no server registered) success=false. Push
//   nothing to the session from inside Connect (it would come before CONNECTION).
// - SmartFox.Send(LoginRequest) calls endpoint.Login; Send(ExtensionRequest) endpoint.Extension.
//   Parameters arrive as deep copies, as over a wire.
// - The server answers through the session: SendLogin / SendLoginError / SendExtensionResponse
//   (also to other sessions it holds, to relay). Each call queues the event on that client; the
//   game sees it at its next ProcessEvents.
// - session.Drop() closes the session from the server side: the client gets CONNECTION_LOST
//   with reason "unknown"; endpoint.Disconnect is not called for it.
// - SmartFox.Disconnect() closes it from the client side: endpoint.Disconnect(session) is called
//   and the client gets CONNECTION_LOST with reason "manual".
// - Once closed, a session ignores whatever the server still sends to it.
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Sfs2X.InProcess
{
	public interface ISmartFoxServerEndpoint
	{
		/// <summary>A client opens a connection; return false to refuse it.</summary>
		bool Connect(SmartFoxSession session);

		void Login(SmartFoxSession session, string userName, string password, string zoneName, ISFSObject parameters);

		void Extension(SmartFoxSession session, string cmd, ISFSObject parameters);

		/// <summary>The client closed the connection (SmartFox.Disconnect).</summary>
		void Disconnect(SmartFoxSession session);
	}

	public static class SmartFoxServerRegistry
	{
		private static readonly Dictionary<string, ISmartFoxServerEndpoint> _servers = new Dictionary<string, ISmartFoxServerEndpoint>();

		public static void Register(string host, int port, ISmartFoxServerEndpoint endpoint)
		{
			_servers[Key(host, port)] = endpoint;
		}

		public static void Unregister(string host, int port)
		{
			_servers.Remove(Key(host, port));
		}

		internal static ISmartFoxServerEndpoint Find(string host, int port)
		{
			ISmartFoxServerEndpoint endpoint;
			return _servers.TryGetValue(Key(host, port), out endpoint) ? endpoint : null;
		}

		private static string Key(string host, int port)
		{
			return (host ?? string.Empty).ToLowerInvariant() + ":" + port;
		}
	}
}
