using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Com.Obdalio.Data;

namespace Com.Obdalio.Smartfox
{
	/// <summary>
	/// The game server connection: connects to GameConfig's host and port, logs into the zone with
	/// the web service's token, sends extension requests and hands each response to the manager
	/// whose prefix starts its command. A lost connection of a logged-in player is retried until it
	/// comes back.
	/// </summary>
	public class SmartfoxManager
	{
		public static readonly SmartfoxManager Instance = new SmartfoxManager();

		/// <summary>
		/// Seconds between two reconnection attempts.
		/// </summary>
		private const float RECONNECT_DELAY = 3f;

		private SmartFox _client;
		private readonly Dictionary<string, Action<string, ISFSObject>> _responseHandlers = new Dictionary<string, Action<string, ISFSObject>>();
		private string _token;
		private bool _isLogin;
		private bool _isLoggingOut;
		private bool _isReconnecting;
		private float _nextReconnectTime;

		#region Events
		/// <summary>
		/// The result of each connection attempt that was not a reconnection.
		/// </summary>
		public event EventHandler<NetworkArgs> ConnectionHandler;
		/// <summary>
		/// The connection of a logged-in player went (false) or came back (true).
		/// </summary>
		public event EventHandler<NetworkArgs> NetworkConnectionHandler;
		public event EventHandler LoginHandler;
		public event EventHandler ReconnectedHandler;
		public event EventHandler AlreadyLoginHandler;
		public event EventHandler ConnectionRefusedHandler;
		#endregion

		private SmartfoxManager()
		{
		}

		public bool IsConnected
		{
			get { return _client != null && _client.IsConnected; }
		}

		public bool HasInternet
		{
			get { return IsConnected; }
		}

		#region Public
		public void Connect()
		{
			if (_client == null)
			{
				_client = new SmartFox();
				_client.AddEventListener(SFSEvent.CONNECTION, ClientConnection);
				_client.AddEventListener(SFSEvent.CONNECTION_LOST, ClientConnectionLost);
				_client.AddEventListener(SFSEvent.LOGIN, ClientLogin);
				_client.AddEventListener(SFSEvent.LOGIN_ERROR, ClientLoginError);
				_client.AddEventListener(SFSEvent.EXTENSION_RESPONSE, ClientExtensionResponse);
			}
			_client.Connect(Model.Instance.GameConfiguration.SmartfoxHost, Model.Instance.GameConfiguration.SmartfoxPort);
		}

		/// <summary>
		/// Logs into the zone with the web service's token, connecting first when needed.
		/// </summary>
		public void Login(string token)
		{
			_token = token;
			if (IsConnected)
			{
				SendLogin();
			}
			else
			{
				Connect();
			}
		}

		/// <summary>
		/// Leaves the session; the client connects again, not logged in.
		/// </summary>
		public void Logout()
		{
			_token = null;
			_isLogin = false;
			_isReconnecting = false;
			if (IsConnected)
			{
				_isLoggingOut = true;
				_client.Disconnect();
			}
		}

		public void Send(string command, ISFSObject param)
		{
			if (!IsConnected)
			{
				Debug.LogWarning("SmartfoxManager: not connected, " + command + " not sent");
				return;
			}
			_client.Send(new ExtensionRequest(command, param));
		}

		/// <summary>
		/// Each manager registers the prefix of its commands; a response "prefix + id" comes to it as
		/// (id, params).
		/// </summary>
		public void AddResponseHandler(string prefix, Action<string, ISFSObject> handler)
		{
			_responseHandlers[prefix] = handler;
		}

		/// <summary>
		/// Dispatches the queued server events; called every frame by the controller.
		/// </summary>
		public void ProcessEvents()
		{
			if (_client == null)
			{
				return;
			}
			if (_isReconnecting && !IsConnected && Time.time >= _nextReconnectTime)
			{
				_nextReconnectTime = Time.time + RECONNECT_DELAY;
				Connect();
			}
			_client.ProcessEvents();
		}
		#endregion

		#region Client events
		private void ClientConnection(BaseEvent evt)
		{
			bool success = (bool)evt.Params["success"];
			if (_isReconnecting)
			{
				if (success)
				{
					SendLogin();
				}
				return;
			}
			if (!success)
			{
				Debug.Log("SmartfoxManager: " + evt.Params["errorMessage"]);
			}
			OnConnection(new NetworkArgs(success));
			if (success && _token != null)
			{
				SendLogin();
			}
		}

		private void ClientConnectionLost(BaseEvent evt)
		{
			if (_isLoggingOut)
			{
				_isLoggingOut = false;
				Connect();
				return;
			}
			if (_isReconnecting)
			{
				return;
			}
			Debug.Log("SmartfoxManager: connection lost (" + evt.Params["reason"] + ")");
			if (_isLogin)
			{
				_isLogin = false;
				_isReconnecting = true;
				_nextReconnectTime = Time.time + RECONNECT_DELAY;
			}
			OnNetworkConnection(new NetworkArgs(false));
		}

		private void ClientLogin(BaseEvent evt)
		{
			_isLogin = true;
			if (_isReconnecting)
			{
				_isReconnecting = false;
				OnReconnected();
				OnNetworkConnection(new NetworkArgs(true));
			}
			else
			{
				OnLogin();
			}
		}

		private void ClientLoginError(BaseEvent evt)
		{
			Debug.Log("SmartfoxManager: login error " + evt.Params["errorMessage"]);
			_isReconnecting = false;
			if ((short)evt.Params["errorCode"] == (short)SmartfoxLoginError.AlreadyLogin)
			{
				OnAlreadyLogin();
			}
			else
			{
				OnConnectionRefused();
			}
		}

		private void ClientExtensionResponse(BaseEvent evt)
		{
			string command = (string)evt.Params["cmd"];
			ISFSObject param = (ISFSObject)evt.Params["params"];
			foreach (KeyValuePair<string, Action<string, ISFSObject>> handler in _responseHandlers)
			{
				if (command.StartsWith(handler.Key, StringComparison.Ordinal))
				{
					handler.Value(command.Substring(handler.Key.Length), param);
					return;
				}
			}
			Debug.LogWarning("SmartfoxManager: no manager for " + command);
		}
		#endregion

		private void SendLogin()
		{
			ISFSObject param = new SFSObject();
			param.PutUtfString(SmartfoxLoginKey.Token, _token);
			_client.Send(new LoginRequest(string.Empty, string.Empty, Model.Instance.GameConfiguration.SmartfoxZone, param));
		}

		#region Raise
		protected virtual void OnConnection(NetworkArgs e)
		{
			if (ConnectionHandler != null)
			{
				ConnectionHandler(this, e);
			}
		}

		protected virtual void OnNetworkConnection(NetworkArgs e)
		{
			if (NetworkConnectionHandler != null)
			{
				NetworkConnectionHandler(this, e);
			}
		}

		protected virtual void OnLogin()
		{
			if (LoginHandler != null)
			{
				LoginHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnReconnected()
		{
			if (ReconnectedHandler != null)
			{
				ReconnectedHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnAlreadyLogin()
		{
			if (AlreadyLoginHandler != null)
			{
				AlreadyLoginHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnConnectionRefused()
		{
			if (ConnectionRefusedHandler != null)
			{
				ConnectionRefusedHandler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
