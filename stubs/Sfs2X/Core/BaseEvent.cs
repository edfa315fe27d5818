// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): BaseEvent and SFSEvent, the events
// the client dispatches from ProcessEvents, with the parameter keys the real API names.
// Written from its callers.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public BaseEvent(string type, IDictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}

		public string Type { get; private set; }

		public IDictionary<string, object> Params { get; private set; }
	}

	public class SFSEvent : BaseEvent
	{
		/// <summary>Params: "success" (bool), and "errorMessage" (string) when it failed.</summary>
		public const string CONNECTION = "connection";
		/// <summary>Params: "reason" (string, a ClientDisconnectionReason).</summary>
		public const string CONNECTION_LOST = "connectionLost";
		/// <summary>No params are read by the game.</summary>
		public const string LOGIN = "login";
		/// <summary>Params: "errorMessage" (string), "errorCode" (short).</summary>
		public const string LOGIN_ERROR = "loginError";
		/// <summary>Params: "cmd" (string), "params" (ISFSObject).</summary>
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, IDictionary<string, object> args) : base(type, args)
		{
		}
	}
}
