// Stand-in for the SmartFoxServer 2X C# client (Sfs2X.dll): SmartFox, the client. As the real
// library does, events from the server are queued and dispatched to the listeners only when the
// game calls ProcessEvents (ThreadSafeMode, on by default; off dispatches at once).
// The wire is replaced by the in-process seam of Sfs2X.InProcess: Connect looks up the server
// registered for (host, port) in SmartFoxServerRegistry; with none, CONNECTION comes with
// success=false. Written from its callers.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.InProcess;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		private readonly Dictionary<string, EventListenerDelegate> _listeners = new Dictionary<string, EventListenerDelegate>();
		private readonly Queue<BaseEvent> _events = new Queue<BaseEvent>();
		private ISmartFoxServerEndpoint _server;
		private SmartFoxSession _session;

		public SmartFox()
		{
			ThreadSafeMode = true;
		}

		public bool ThreadSafeMode { get; set; }

		public bool IsConnected
		{
			get { return _session != null && _session.IsConnected; }
		}

		#region Listeners

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			EventListenerDelegate current;
			_listeners.TryGetValue(eventType, out current);
			_listeners[eventType] = current + listener;
		}

		/// <summary>Dispatches the events queued so far; events queued meanwhile wait for the next call.</summary>
		public void ProcessEvents()
		{
			int count = _events.Count;
			for (int i = 0; i < count; i++)
			{
				Dispatch(_events.Dequeue());
			}
		}

		private void Dispatch(BaseEvent evt)
		{
			EventListenerDelegate listener;
			if (_listeners.TryGetValue(evt.Type, out listener) && listener != null)
			{
				listener(evt);
			}
		}

		internal void Enqueue(string type, Dictionary<string, object> args)
		{
			SFSEvent evt = new SFSEvent(type, args);
			if (ThreadSafeMode)
			{
				_events.Enqueue(evt);
			}
			else
			{
				Dispatch(evt);
			}
		}

		#endregion

		#region Connection

		public void Connect(string host, int port)
		{
			if (IsConnected)
			{
				Console.Error.WriteLine("[Sfs2X] Connect ignored: already connected");
				return;
			}
			_server = SmartFoxServerRegistry.Find(host, port);
			if (_server == null)
			{
				Enqueue(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false }, { "errorMessage", "Connection refused: no server at " + host + ":" + port } });
				return;
			}
			_session = new SmartFoxSession(this);
			if (_server.Connect(_session))
			{
				Enqueue(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } });
			}
			else
			{
				_session.Close();
				Enqueue(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false }, { "errorMessage", "Connection refused by " + host + ":" + port } });
			}
		}

		/// <summary>Closes the connection: the server is told, and CONNECTION_LOST comes with reason "manual".</summary>
		public void Disconnect()
		{
			if (!IsConnected)
			{
				return;
			}
			SmartFoxSession session = _session;
			session.Close();
			_server.Disconnect(session);
			Enqueue(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", ClientDisconnectionReason.MANUAL } });
		}

		#endregion

		public void Send(IRequest request)
		{
			if (!IsConnected)
			{
				Console.Error.WriteLine("[Sfs2X] Send ignored: not connected");
				return;
			}
			LoginRequest login = request as LoginRequest;
			if (login != null)
			{
				_server.Login(_session, login.UserName, login.Password, login.ZoneName, SmartFoxSession.Copy(login.Parameters));
				return;
			}
			ExtensionRequest extension = request as ExtensionRequest;
			if (extension != null)
			{
				_server.Extension(_session, extension.Command, SmartFoxSession.Copy(extension.Parameters));
			}
		}
	}
}
