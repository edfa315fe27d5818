// Part of the stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): one client connection as
// the in-process server sees it; the server pushes events into that client's queue through it.
// See SmartFoxServerRegistry.cs for the whole seam.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.InProcess
{
	public class SmartFoxSession
	{
		private readonly SmartFox _client;

		internal SmartFoxSession(SmartFox client)
		{
			_client = client;
			IsConnected = true;
		}

		public bool IsConnected { get; private set; }

		/// <summary>Answers a login: the client gets LOGIN (the game reads none of its params).</summary>
		public void SendLogin()
		{
			Push(SFSEvent.LOGIN, new Dictionary<string, object>());
		}

		/// <summary>Refuses a login: the client gets LOGIN_ERROR with "errorMessage" and "errorCode".</summary>
		public void SendLoginError(string errorMessage, short errorCode = 0)
		{
			Push(SFSEvent.LOGIN_ERROR, new Dictionary<string, object> { { "errorMessage", errorMessage }, { "errorCode", errorCode } });
		}

		/// <summary>The client gets EXTENSION_RESPONSE with "cmd" and "params" (a copy).</summary>
		public void SendExtensionResponse(string cmd, ISFSObject parameters)
		{
			Push(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", cmd }, { "params", Copy(parameters) ?? new SFSObject() } });
		}

		/// <summary>The server closes the connection: the client gets CONNECTION_LOST with reason "unknown".</summary>
		public void Drop()
		{
			if (IsConnected)
			{
				IsConnected = false;
				_client.Enqueue(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", ClientDisconnectionReason.UNKNOWN } });
			}
		}

		internal void Close()
		{
			IsConnected = false;
		}

		private void Push(string type, Dictionary<string, object> args)
		{
			if (IsConnected)
			{
				_client.Enqueue(type, args);
			}
		}

		internal static ISFSObject Copy(ISFSObject data)
		{
			return data == null ? null : (ISFSObject)SFSValue.Copy(data);
		}
	}
}
