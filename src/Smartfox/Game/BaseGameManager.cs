using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.Utils.Timer;

namespace Com.Obdalio.Smartfox.Game
{
	/// <summary>
	/// The seats of the table and the game's exchange with its server: the game server online, the
	/// scene's offline server offline. Both answer with the same commands (GameCommand) and
	/// parameters, handled by OnHandleServerResponse.
	/// </summary>
	public abstract class BaseGameManager
	{
		public const string PREFIX = "g.";

		protected BaseServerOffline _serverOffline;

		protected TimerManager.Timer actionTimer;

		/// <summary>
		/// True while it is the local player's turn.
		/// </summary>
		protected bool canPlay;

		private List<BasePlayerInfo> _players = new List<BasePlayerInfo>();

		protected BaseGameManager()
		{
			actionTimer = new TimerManager.Timer(1, 1, OnActionTimerHandler);
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
		}

		#region Events

		public event EventHandler InitPlayerHandler;

		public event EventHandler<PlayerEventArgs> PlayerJoinHandler;

		public event EventHandler<PlayerEventArgs> PlayerLeaveHandler;

		public event EventHandler<PlayerEventArgs> PlayerKickedHandler;

		public event EventHandler<PlayerActiveEventArgs> PlayerActiveHandler;

		public event EventHandler PlayerDeactiveHandler;

		public event EventHandler<GameEndEventArgs> GameEndHandler;

		public event EventHandler<ReconnectArgs> ReconnectHandler;

		#endregion

		#region Properties

		public List<BasePlayerInfo> Players
		{
			get { return _players; }
		}

		/// <summary>
		/// The local player, always seat 0.
		/// </summary>
		public BasePlayerInfo MyPlayer
		{
			get { return _players[0]; }
		}

		public sbyte ActivePlayerId {
			get;
			protected set;
		}

		public BasePlayerInfo ActivePlayer
		{
			get {
				if (ActivePlayerId < 0) {
					return null;
				}
				return _players.Find(p => p.PlayerId == ActivePlayerId);
			}
		}

		public bool IsOffline {
			get;
			private set;
		}

		public bool IsPlayedGame {
			get;
			protected set;
		}

		public bool GameEnded {
			get;
			protected set;
		}

		/// <summary>
		/// Elo lost by leaving a running game (GameStart "e").
		/// </summary>
		public int EloPenalty {
			get;
			protected set;
		}

		/// <summary>
		/// A turn's time in milliseconds (GameStart "t").
		/// </summary>
		public int WaitingTime {
			get;
			private set;
		}

		/// <summary>
		/// True from a Reconnect until the next round or game starts.
		/// </summary>
		public bool Reconnect {
			get;
			private set;
		}

		public int CurrentNumberPlayer
		{
			get { return _players.FindAll(p => p.HasData).Count; }
		}

		#endregion

		#region Players

		public virtual void InitPlayer<T>(int numberPlayer) where T : BasePlayerInfo, new()
		{
			_players = new List<BasePlayerInfo>();
			for (int i = 0; i < numberPlayer; i++) {
				_players.Add(new T());
			}
			ActivePlayerId = -1;
			OnInitPlayer();
		}

		/// <summary>
		/// Gives the seats their ids from the local player's; -1 empties every seat.
		/// </summary>
		public abstract void Reset(sbyte southPlayerId = -1, bool offlineMode = false);

		/// <summary>
		/// A player's data (keys of PlayerInformationMessage, "p" his id) fills the seat that has
		/// his id; with no such seat (an NPC beyond the variant) nothing happens.
		/// </summary>
		public void HandlePlayerJoin(ISFSObject data)
		{
			sbyte id = (sbyte)data.GetByte(PlayerInformationMessage.POSITION);
			BasePlayerInfo player = _players.Find(p => p.PlayerId == id);
			if (player != null) {
				player.Parse(data);
				OnPlayerJoin(player);
			}
		}

		protected void ResetGameData()
		{
			for (int i = 0; i < _players.Count; i++) {
				_players[i].ResetGameData();
			}
		}

		public bool CanPlay()
		{
			return canPlay && !GameEnded;
		}

		#endregion

		#region Offline mode

		public virtual void HandlerEnterOfflineMode()
		{
			IsOffline = true;
		}

		public virtual void InitOfflineMode(BaseServerOffline serverOffline)
		{
			_serverOffline = serverOffline;
			_serverOffline.ResponseHandler += OnServerOfflineResponse;
			Reset(0, true);
		}

		public virtual void StartServerOffline()
		{
			GameEnded = false;
		}

		public virtual void ReplayOffline()
		{
			_serverOffline.ResponseHandler -= OnServerOfflineResponse;
			actionTimer.ResetTimer();
			canPlay = false;
			GameEnded = false;
		}

		/// <summary>
		/// Leaves offline mode: the offline server no longer answers and the seats are emptied.
		/// </summary>
		public void ExitOfflineMode()
		{
			if (_serverOffline != null) {
				_serverOffline.ResponseHandler -= OnServerOfflineResponse;
				_serverOffline = null;
			}
			IsOffline = false;
			Clear();
		}

		#endregion

		#region Leaving

		/// <summary>
		/// The answer of the leave confirmation: true leaves the table.
		/// </summary>
		public void Quit(bool isQuit)
		{
			if (isQuit) {
				GlobalManager.TableManager.Leave();
			}
		}

		/// <summary>
		/// Empties the seats and stops the turn, when the table is left.
		/// </summary>
		public void Clear()
		{
			actionTimer.ResetTimer();
			canPlay = false;
			IsPlayedGame = false;
			GameEnded = false;
			Reconnect = false;
			ActivePlayerId = -1;
			if (_players.Count > 0) {
				Reset();
			}
		}

		#endregion

		#region Server

		protected void Send(ISFSObject data)
		{
			if (IsOffline) {
				_serverOffline.TakeResponse(data);
			} else {
				SmartfoxManager.Instance.Send(PREFIX + (short)GameCommand.PlayerAction, data);
			}
		}

		private void OnServerResponse(string cmd, ISFSObject param)
		{
			OnHandleServerResponse((GameCommand)short.Parse(cmd), param, true);
		}

		private void OnServerOfflineResponse(string cmd, ISFSObject param)
		{
			OnHandleServerResponse((GameCommand)short.Parse(cmd), param);
		}

		/// <summary>
		/// Handles the commands common to every game; returns true for one it handled.
		/// </summary>
		protected virtual bool OnHandleServerResponse(GameCommand cmd, ISFSObject param, bool isServerResponse = false)
		{
			switch (cmd) {
				case GameCommand.PlayerJoin:
					HandlePlayerJoin(param);
					return true;

				case GameCommand.PlayerLeave:
					BasePlayerInfo player = _players.Find(p => p.PlayerId == (sbyte)param.GetByte(PlayerInformationMessage.POSITION));
					if (player != null) {
						player.Reset();
						OnPlayerLeave(player);
					}
					return true;

				case GameCommand.GameStart:
					Reconnect = false;
					if (param.ContainsKey("t")) {
						WaitingTime = param.GetInt("t");
					}
					GlobalManager.TableManager.HandleGameStart();
					return false;

				case GameCommand.RoundStart:
					Reconnect = false;
					return false;

				case GameCommand.GameEnd:
					GameEnded = true;
					canPlay = false;
					actionTimer.ResetTimer();
					return false;

				case GameCommand.Reconnect:
					Reconnect = true;
					List<short> totalPoints = new List<short>();
					if (param.ContainsKey("t")) {
						totalPoints.AddRange(param.GetShortArray("t"));
					}
					OnReconnect(new ReconnectArgs(totalPoints));
					return true;
			}
			return false;
		}

		/// <summary>
		/// Online, the server moves on when the turn's time is up; offline the turn waits.
		/// </summary>
		private void OnActionTimerHandler(TimerManager.Timer timer)
		{
			if (!IsOffline && timer.CurrentRepeat >= timer.Repeat) {
				canPlay = false;
			}
		}

		#endregion

		#region Raisers

		protected virtual void OnInitPlayer()
		{
			if (InitPlayerHandler != null) {
				InitPlayerHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnPlayerJoin(BasePlayerInfo player)
		{
			if (PlayerJoinHandler != null) {
				PlayerJoinHandler(this, new PlayerEventArgs(player));
			}
		}

		protected virtual void OnPlayerLeave(BasePlayerInfo player)
		{
			if (PlayerLeaveHandler != null) {
				PlayerLeaveHandler(this, new PlayerEventArgs(player));
			}
		}

		protected virtual void OnPlayerKicked(PlayerEventArgs e)
		{
			if (PlayerKickedHandler != null) {
				PlayerKickedHandler(this, e);
			}
		}

		protected virtual void OnPlayerActive(PlayerActiveEventArgs e)
		{
			if (PlayerActiveHandler != null) {
				PlayerActiveHandler(this, e);
			}
		}

		protected virtual void OnPlayerDeactive()
		{
			canPlay = false;
			if (PlayerDeactiveHandler != null) {
				PlayerDeactiveHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnGameEnd(object message)
		{
			if (GameEndHandler != null) {
				GameEndHandler(this, new GameEndEventArgs(message));
			}
		}

		protected virtual void OnReconnect(ReconnectArgs e)
		{
			if (ReconnectHandler != null) {
				ReconnectHandler(this, e);
			}
		}

		#endregion
	}
}
