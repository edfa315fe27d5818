/*
 * Keeps the client's arena matchmaking state in step with the game server. Requests go out through
 * SmartfoxManager under the name PREFIX plus the ArenaCommand number. Replies routed back by that
 * prefix reach OnServerResponse, which updates IsFindingMatch and a one-second timer through
 * SetFinding, then raises the matching event. IsFindingMatch changes only on server replies or
 * connection changes, never when a request is sent. A MatchReady also opens the match-ready popup
 * before listeners hear of it.
 */
using System;
using System.Collections;
using Sfs2X.Entities.Data;
using Com.Obdalio.Data;
using Com.Obdalio.Utils.Timer;

namespace Com.Obdalio.Smartfox.Arena
{
	/// <summary>
	/// Arena matchmaking on the game server: find, cancel, answer a found match, and the arena's
	/// status changes the server announces.
	/// </summary>
	public class ArenaManager
	{
		/// <summary>
		/// Prefix for arena command names, e.g. FindMatch goes out as "a.0"; OnServerResponse
		/// parses the command it receives as a bare number.
		/// </summary>
		public const string PREFIX = "a.";

		public static readonly ArenaManager Instance = new ArenaManager();

		/// <summary>
		/// Ticks once a second while finding; its CurrentRepeat is what FindMatchTime returns.
		/// </summary>
		private readonly TimerManager.Timer _findMatchTimer;

		#region Events
		public event EventHandler<ArenaFindMatchTimerUpdateArgs> FindingMatchUpdateTimeHandler;
		public event EventHandler StartFindingMatchHandler;
		public event EventHandler StopFindingMatchHandler;
		public event EventHandler<MatchReadyArgs> ArenaMatchReadyHandler;
		public event EventHandler<MatchAcceptedArgs> ReplyHandler;
		public event EventHandler FindMatchTimeOutHandler;
		public event EventHandler<CannotStartGameArgs> CannotStartMatchHandler;
		public event EventHandler<ArenaEliminatedArgs> EliminatedHandler;
		public event EventHandler ArenaNotAvailableHandler;
		public event EventHandler PlayerStreakMaxHandler;
		public event EventHandler<ArenaStartedArgs> ArenaStartedHandler;
		public event EventHandler<ArenaClosedArgs> ArenaClosedHandler;
		public event EventHandler<ArenaEndedArgs> ArenaEndedHandler;
		public event EventHandler<StatusCheckArgs> StatusCheckHandler;
		public event EventHandler UpdateArenaJackpot;
		#endregion

		/// <summary>
		/// Instance is built on first use of the class, and this constructor subscribes to
		/// SmartfoxManager.Instance at that point.
		/// </summary>
		public ArenaManager()
		{
			_findMatchTimer = new TimerManager.Timer(1f, 0, OnFindMatchTimer);
			// Both connection events below clear the finding state, whatever the event args say.
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
			SmartfoxManager.Instance.ConnectionHandler += OnConnectionChanged;
			SmartfoxManager.Instance.NetworkConnectionHandler += OnConnectionChanged;
		}

		/// <summary>
		/// Set only through SetFinding, so FindMatch is let through again until the server has
		/// answered StartFinding.
		/// </summary>
		public bool IsFindingMatch { get; private set; }

		/// <summary>
		/// Seconds spent finding the current match.
		/// </summary>
		public int FindMatchTime
		{
			// Restarted by every SetFinding(true), so it counts from the latest confirmation, e.g.
			// 42 after 42 ticks.
			get { return _findMatchTimer.CurrentRepeat; }
		}

		#region Requests
		/// <summary>
		/// True when the request went out.
		/// </summary>
		public bool FindMatch(int arenaId)
		{
			// Nothing is sent when refused; finding starts only when the server answers
			// StartFinding.
			if (IsFindingMatch || !SmartfoxManager.Instance.IsConnected)
			{
				return false;
			}
			ISFSObject param = new SFSObject();
			param.PutInt(ArenaKey.ArenaId, arenaId);
			SmartfoxManager.Instance.Send(PREFIX + (short)ArenaCommand.FindMatch, param);
			return true;
		}

		public bool CancelFindMatch()
		{
			// Only a finding the server confirmed can be cancelled; the state clears when
			// StopFinding comes back.
			if (!IsFindingMatch || !SmartfoxManager.Instance.IsConnected)
			{
				return false;
			}
			SmartfoxManager.Instance.Send(PREFIX + (short)ArenaCommand.CancelFindMatch, new SFSObject());
			return true;
		}

		public bool ReplyForFindingMatch(bool accept, int groupId)
		{
			// Not gated on IsFindingMatch: the reply names the group of a MatchReady, which the
			// popup receives in its data.
			if (!SmartfoxManager.Instance.IsConnected)
			{
				return false;
			}
			ISFSObject param = new SFSObject();
			param.PutInt(ArenaKey.GroupId, groupId);
			param.PutBool(ArenaKey.Accept, accept);
			SmartfoxManager.Instance.Send(PREFIX + (short)ArenaCommand.Reply, param);
			return true;
		}
		#endregion

		/// <summary>
		/// A new or lost session has no finding on the server.
		/// </summary>
		private void OnConnectionChanged(object sender, NetworkArgs e)
		{
			// Stops the timer without raising StopFindingMatchHandler.
			SetFinding(false);
		}

		private void OnFindMatchTimer(TimerManager.Timer timer)
		{
			OnFindingMatchUpdateTime(new ArenaFindMatchTimerUpdateArgs(timer));
		}

		private void SetFinding(bool isFinding)
		{
			IsFindingMatch = isFinding;
			if (isFinding)
			{
				// Reset comes before start so the count restarts; a repeated true, as from
				// StatusCheck or CannotStartMatch, restarts it as well.
				_findMatchTimer.ResetTimer();
				_findMatchTimer.StartTimer();
			}
			else
			{
				_findMatchTimer.StopTimer();
			}
		}

		private void OnServerResponse(string command, ISFSObject param)
		{
			// An id with no case is ignored; a non-numeric command makes short.Parse throw.
			switch ((ArenaCommand)short.Parse(command))
			{
				case ArenaCommand.StartFinding:
					SetFinding(true);
					OnStartFindingMatch();
					break;
				case ArenaCommand.StopFinding:
					SetFinding(false);
					OnStopFindingMatch();
					break;
				case ArenaCommand.MatchReady:
					// Finding state is left as it is; the popup gets group id and milliseconds
					// left under "groupId" and "time" before listeners are told.
					MatchReadyArgs ready = new MatchReadyArgs(param);
					Hashtable data = new Hashtable();
					data.Add("groupId", ready.GroupId);
					data.Add("time", ready.Time);
					GlobalManager.popupManager.ShowPopup(PopupName.ArenaMatchReadyPopup, data);
					OnArenaMatchReady(ready);
					break;
				case ArenaCommand.Accepted:
					OnReply(new MatchAcceptedArgs(param));
					break;
				case ArenaCommand.FindMatchTimeOut:
					SetFinding(false);
					OnFindMatchTimeOut();
					break;
				case ArenaCommand.CannotStartMatch:
					// True keeps the player finding with a fresh count; false ends finding.
					bool isContinue = param.GetBool(ArenaKey.IsContinue);
					SetFinding(isContinue);
					OnCannotStartMatch(new CannotStartGameArgs(isContinue));
					break;
				case ArenaCommand.Eliminated:
					// Eliminated and the arena status cases below leave the finding state
					// untouched.
					OnEliminated(new ArenaEliminatedArgs(param));
					break;
				case ArenaCommand.ArenaNotAvailable:
					SetFinding(false);
					OnArenaNotAvailable();
					break;
				case ArenaCommand.PlayerStreakMax:
					SetFinding(false);
					OnPlayerStreakMax();
					break;
				case ArenaCommand.ArenaStarted:
					OnArenaStarted(new ArenaStartedArgs());
					break;
				case ArenaCommand.ArenaClosed:
					OnArenaClosed(new ArenaClosedArgs());
					break;
				case ArenaCommand.ArenaEnded:
					OnArenaEnded(new ArenaEndedArgs());
					break;
				case ArenaCommand.StatusCheck:
					StatusCheckArgs status = new StatusCheckArgs(param);
					// The server's answer overrides the local state, e.g. false stops the timer
					// after a reconnect.
					SetFinding(status.Message.IsFindingMatch);
					OnStatusCheck(status);
					break;
				case ArenaCommand.UpdateJackpot:
					OnUpdateArenaJackpot();
					break;
			}
		}

		#region Raise
		/// <summary>
		/// Each raiser checks for subscribers first, since invoking an event with none throws;
		/// derived classes may override them.
		/// </summary>
		protected virtual void OnFindingMatchUpdateTime(ArenaFindMatchTimerUpdateArgs e)
		{
			if (FindingMatchUpdateTimeHandler != null)
			{
				FindingMatchUpdateTimeHandler(this, e);
			}
		}

		protected virtual void OnStartFindingMatch()
		{
			if (StartFindingMatchHandler != null)
			{
				StartFindingMatchHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnStopFindingMatch()
		{
			if (StopFindingMatchHandler != null)
			{
				StopFindingMatchHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnArenaMatchReady(MatchReadyArgs e)
		{
			if (ArenaMatchReadyHandler != null)
			{
				ArenaMatchReadyHandler(this, e);
			}
		}

		protected virtual void OnReply(MatchAcceptedArgs e)
		{
			if (ReplyHandler != null)
			{
				ReplyHandler(this, e);
			}
		}

		protected virtual void OnFindMatchTimeOut()
		{
			if (FindMatchTimeOutHandler != null)
			{
				FindMatchTimeOutHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnCannotStartMatch(CannotStartGameArgs e)
		{
			if (CannotStartMatchHandler != null)
			{
				CannotStartMatchHandler(this, e);
			}
		}

		protected virtual void OnEliminated(ArenaEliminatedArgs e)
		{
			if (EliminatedHandler != null)
			{
				EliminatedHandler(this, e);
			}
		}

		protected virtual void OnArenaNotAvailable()
		{
			if (ArenaNotAvailableHandler != null)
			{
				ArenaNotAvailableHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnPlayerStreakMax()
		{
			if (PlayerStreakMaxHandler != null)
			{
				PlayerStreakMaxHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnArenaStarted(ArenaStartedArgs e)
		{
			if (ArenaStartedHandler != null)
			{
				ArenaStartedHandler(this, e);
			}
		}

		protected virtual void OnArenaClosed(ArenaClosedArgs e)
		{
			if (ArenaClosedHandler != null)
			{
				ArenaClosedHandler(this, e);
			}
		}

		protected virtual void OnArenaEnded(ArenaEndedArgs e)
		{
			if (ArenaEndedHandler != null)
			{
				ArenaEndedHandler(this, e);
			}
		}

		protected virtual void OnStatusCheck(StatusCheckArgs e)
		{
			if (StatusCheckHandler != null)
			{
				StatusCheckHandler(this, e);
			}
		}

		protected virtual void OnUpdateArenaJackpot()
		{
			if (UpdateArenaJackpot != null)
			{
				UpdateArenaJackpot(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
