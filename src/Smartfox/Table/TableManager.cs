using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Com.Obdalio.Data;
using Com.Obdalio.View.SceneView;

namespace Com.Obdalio.Smartfox.Table
{
	/// <summary>
	/// The table the local player sits at: joining (online through the server's answers, or offline
	/// at once), leaving, and the table's own news. Joining loads the in-game scene, leaving loads
	/// Intro.
	/// </summary>
	public abstract class TableManager
	{
		public const string PREFIX = "t.";

		public const string IN_GAME_SCENE = "InGame";
		public const string INTRO_SCENE = "Intro";

		/// <summary>
		/// The refusal of a join for too few chips.
		/// </summary>
		private const string NO_MONEY = "NO_MONEY_POPUP_CONTENT";

		protected TableManager()
		{
			SmartfoxManager.Instance.AddResponseHandler(PREFIX, OnServerResponse);
		}

		#region Events

		public event EventHandler TableJoinHandler;

		public event EventHandler TableLeaveHandler;

		public event EventHandler PlayableWithBotHandler;

		public event EventHandler<UpdateInfoEventArgs> UpdateTableInfoHandler;

		public event EventHandler ChangeCreatorHandler;

		public event EventHandler JoinSameIPTableHandler;

		public event EventHandler<TablesEventArgs> TablesHandler;

		#endregion

		#region Properties

		public TableStatus Status {
			get;
			private set;
		}

		public int CreditForJoin {
			get;
			protected set;
		}

		public int CreditForLose {
			get;
			protected set;
		}

		public bool IsTraining {
			get;
			private set;
		}

		public bool IsSpecialTable {
			get;
			private set;
		}

		public sbyte CreatorId {
			get;
			private set;
		}

		public int CurrentPot {
			get;
			private set;
		}

		#endregion

		#region Requests

		public void Join(int tableId, string password)
		{
			if (Status == TableStatus.Undefined) {
				ISFSObject param = new SFSObject();
				param.PutInt("i", tableId);
				if (!string.IsNullOrEmpty(password)) {
					param.PutUtfString("p", password);
				}
				SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.JoinTable, param);
			}
		}

		public void GetTables()
		{
			SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.GetTables, new SFSObject());
		}

		public void PlayWithBot()
		{
			SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.PlayWithBot, new SFSObject());
		}

		/// <summary>
		/// Plays the same table again: offline a new game against the same NPCs, online a request
		/// answered by a join.
		/// </summary>
		public void Replay()
		{
			if (GlobalManager.GameManager.IsOffline) {
				Status = TableStatus.Playing;
				GlobalManager.GameManager.ReplayOffline();
			} else {
				SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.Replay, new SFSObject());
			}
		}

		public void Leave()
		{
			if (GlobalManager.GameManager.IsOffline) {
				GlobalManager.GameManager.ExitOfflineMode();
				HandleLeaveTable();
			} else if (Status != TableStatus.Undefined) {
				SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.LeaveTable, new SFSObject());
			}
		}

		#endregion

		#region Offline

		/// <summary>
		/// The offline table is joined at once; the in-game scene then starts the offline server.
		/// </summary>
		protected void JoinOfflineMode()
		{
			IsTraining = false;
			IsSpecialTable = false;
			CreatorId = 0;
			CurrentPot = 0;
			CreditForLose = 0;
			Status = TableStatus.Playing;
			GlobalManager.popupManager.HidePopup(PopupName.NoConnectionPopup, false);
			GlobalManager.GameManager.HandlerEnterOfflineMode();
			OnTableJoin();
			LoadScene.Load(IN_GAME_SCENE, default(TypeLoad));
		}

		#endregion

		#region Responses

		public void HandleGameStart()
		{
			if (Status != TableStatus.Undefined) {
				Status = TableStatus.Playing;
			}
		}

		private void OnServerResponse(string cmd, ISFSObject param)
		{
			switch ((TableCommand)short.Parse(cmd)) {
				case TableCommand.CreateTable:
				case TableCommand.PlayNow:
				case TableCommand.JoinTable:
				case TableCommand.Replay:
					HandleJoinTable(param);
					break;
				case TableCommand.LeaveTable:
					HandleLeaveTable();
					break;
				case TableCommand.GetTables:
					List<Table> tables = new List<Table>();
					ISFSArray array = param.GetSFSArray("tb");
					for (int i = 0; i < array.Size(); i++) {
						tables.Add(new Table(array.GetSFSObject(i)));
					}
					OnTables(new TablesEventArgs(tables));
					break;
				case TableCommand.KickTable:
					OnHandleKickTable(new LeaveMessage(param));
					break;
				case TableCommand.UpdateTableInfo:
					UpdateInfoMessage message = new UpdateInfoMessage(param);
					CurrentPot = message.Jackpot;
					OnUpdateTableInfo(new UpdateInfoEventArgs(message));
					break;
				case TableCommand.ChangeCreator:
					CreatorId = (sbyte)param.GetByte("o");
					OnChangeCreator();
					break;
				case TableCommand.PlayableWithBot:
					OnPlayableWithBot();
					break;
				case TableCommand.JoinSameIPTable:
					OnJoinSameIPTable();
					break;
			}
		}

		/// <summary>
		/// The answer to create, play now, join and replay; the loading shown for the request ends.
		/// Keys: "e" a language key when refused (nothing else then; NO_MONEY shows NoMoneyPopup);
		/// else "t" training, "s" special, "o" the creator's id, "pt" the pot, "me" the local
		/// player's id, "pl" the seated players (array of player data), and the
		/// game's own keys read by OnHandleJoinTable.
		/// </summary>
		private void HandleJoinTable(ISFSObject param)
		{
			GlobalManager.popupManager.HidePopup(PopupName.LoadingPopup);
			if (param.ContainsKey("e")) {
				string error = param.GetUtfString("e");
				if (error == NO_MONEY) {
					GlobalManager.popupManager.ShowPopup(PopupName.NoMoneyPopup);
					return;
				}
				Hashtable data = new Hashtable();
				data.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
				data.Add("content", GlobalManager.languageManager.Get(error));
				GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, data);
				return;
			}

			IsTraining = param.GetBool("t");
			IsSpecialTable = param.GetBool("s");
			CreatorId = (sbyte)param.GetByte("o");
			CurrentPot = param.GetInt("pt");
			OnHandleJoinTable(param);

			sbyte myId = (sbyte)param.GetByte("me");
			GlobalManager.GameManager.Reset(myId);
			ISFSArray players = param.GetSFSArray("pl");
			for (int i = 0; i < players.Size(); i++) {
				ISFSObject player = players.GetSFSObject(i);
				if ((sbyte)player.GetByte(Com.Obdalio.ServerOffline.PlayerInformationMessage.POSITION) != myId) {
					GlobalManager.GameManager.HandlePlayerJoin(player);
				}
			}

			bool replay = Status != TableStatus.Undefined;
			Status = TableStatus.NotPlaying;
			OnTableJoin();
			if (replay) {
				GlobalManager.popupManager.ShowPopup(PopupName.WaitingPopup);
			} else {
				LoadScene.Load(IN_GAME_SCENE, default(TypeLoad), () => GlobalManager.popupManager.ShowPopup(PopupName.WaitingPopup));
			}
		}

		private void HandleLeaveTable()
		{
			Status = TableStatus.Undefined;
			GlobalManager.GameManager.Clear();
			OnTableLeave();
			LoadScene.Load(INTRO_SCENE, default(TypeLoad));
		}

		/// <summary>
		/// Reads the game's own keys of a join; the seats are made here.
		/// </summary>
		protected virtual void OnHandleJoinTable(ISFSObject param)
		{
		}

		protected abstract void OnHandleKickTable(LeaveMessage message);

		#endregion

		#region Raisers

		protected virtual void OnTableJoin()
		{
			if (TableJoinHandler != null) {
				TableJoinHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnTableLeave()
		{
			if (TableLeaveHandler != null) {
				TableLeaveHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnPlayableWithBot()
		{
			if (PlayableWithBotHandler != null) {
				PlayableWithBotHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnUpdateTableInfo(UpdateInfoEventArgs e)
		{
			if (UpdateTableInfoHandler != null) {
				UpdateTableInfoHandler(this, e);
			}
		}

		protected virtual void OnChangeCreator()
		{
			if (ChangeCreatorHandler != null) {
				ChangeCreatorHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnJoinSameIPTable()
		{
			if (JoinSameIPTableHandler != null) {
				JoinSameIPTableHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnTables(TablesEventArgs e)
		{
			if (TablesHandler != null) {
				TablesHandler(this, e);
			}
		}

		#endregion

		public class UpdateInfoEventArgs : EventArgs
		{
			public UpdateInfoEventArgs(UpdateInfoMessage message)
			{
				UpdateInfoMessage = message;
			}

			public UpdateInfoMessage UpdateInfoMessage {
				get;
				private set;
			}
		}

		public class TablesEventArgs : EventArgs
		{
			public TablesEventArgs(List<Table> tables)
			{
				Tables = tables;
			}

			public List<Table> Tables {
				get;
				private set;
			}
		}
	}
}
