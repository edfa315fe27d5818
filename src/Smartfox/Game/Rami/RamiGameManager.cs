/*
 * Keeps the client-side state of a four-seat Rami table and turns server messages into events for
 * the view. Outgoing moves go through TakeActionPlayer and Buyback. The public move methods first
 * check South's hand and the AbleActions list from the last PlayerActive message. Incoming
 * commands land in OnHandleServerResponse, which updates hands, the active player id and the turn
 * timer, then raises the matching event. Seat slots are fixed by index, and Reset maps server
 * player ids onto them relative to South's id. Offline play fills seats 1 and up with NPC data and
 * drives a RamiServerOffline through InitGame and then StartGame.
 */
using System;
using UnityEngine;
using Sfs2X.Entities.Data;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.ServerOffline.Rami;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.View.InGame.Rami;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.Utils;
using Com.Obdalio.Helper;
using Com.Obdalio.View.Popup;
using Com.Obdalio.Data;
namespace Com.Obdalio.Smartfox.Game.Rami
{
	public class RamiGameManager : BaseGameManager
	{
		/// <summary>
		/// Single shared instance; view code subscribes to the events below on this object.
		/// </summary>
		public static readonly RamiGameManager Instance = new RamiGameManager();
		
		public const sbyte NUM_MAX_PLAYER = 4;
		
		/// <summary>
		/// Indexes into Players. South is the only seat whose hand receives dealt, drawn and taken
		/// cards, so every hand check here runs against South.Cards.
		/// </summary>
		public const int SOUTH_PLAYER = 0;
		public const int WEST_PLAYER = 1;
		public const int NORTH_PLAYER = 2;
		public const int EAST_PLAYER = 3;
		
		
		public static sbyte NumOfPlayers;
		
		/// <summary>
		/// PlayerAction values the server allowed in the last PlayerActive message, replaced whole
		/// each time; null means nothing is allowed, so HasAction returns false.
		/// </summary>
		public sbyte[] AbleActions;

		
		/// <summary>
		/// The last round-end payload, kept after its event has been raised.
		/// </summary>
		private RoundEndMessage EndRoundData;
		
		public event EventHandler GameStartHandler;
		
		public event EventHandler<EndRoundEventArgs> RoundEndHandler;
		
		public event EventHandler<DrawEventArgs> DrawHandler;
		
		public event EventHandler<PlayEventArgs> DiscardHandler;
		
		public event EventHandler<PlayEventArgs> TakeHandler;
		
		public event EventHandler<PlayEventArgs> PlayerActionHandler;
		
		public event EventHandler ActionFailHandler;
	
		public event EventHandler<DealCardsEventArgs> RoundStartHandler;
		
		public event EventHandler<PlayerActiveEventArgs> PlayerActiveControlHandler;
		
		public event EventHandler<BuybackArgs> BuybackActionHandler;
		
		public event EventHandler WinRummyHandler;
		
		public bool IsActivePlayerSouth
		{
			get { return ActivePlayer == South; }
		}
		
		public RamiPlayerInfo South
		{
			get { return (RamiPlayerInfo)Players[SOUTH_PLAYER]; }
		}
		
		public RamiPlayerInfo West
		{
			get { return (RamiPlayerInfo)Players[WEST_PLAYER]; }
		}
		
		public RamiPlayerInfo North
		{
			get { return (RamiPlayerInfo)Players[NORTH_PLAYER]; }
		}
		
		public RamiPlayerInfo East
		{
			get { return (RamiPlayerInfo)Players[EAST_PLAYER]; }
		}
		
		/// <summary>
		/// Scans seats in the order South, North, East, West and keeps a human seat with data only
		/// when its id is strictly lower, so the earlier seat wins a tie; returns null when every
		/// seat is empty or an NPC.
		/// </summary>
		public RamiPlayerInfo PlayerWithSmallestId
		{
			get {
				sbyte smallestId = sbyte.MaxValue;
				RamiPlayerInfo player = null;
				if (South.HasData && !South.IsNPC && South.PlayerId < smallestId) {
					smallestId = South.PlayerId;
					player = South;
				}
				if (North.HasData && !North.IsNPC && North.PlayerId < smallestId) {
					smallestId = North.PlayerId;
					player = North;
				}
				if (East.HasData && !East.IsNPC && East.PlayerId < smallestId) {
					smallestId = East.PlayerId;
					player = East;
				}
				if (West.HasData && !West.IsNPC && West.PlayerId < smallestId) {
					smallestId = West.PlayerId;
					player = West;
				}
				return player;
			}
		}
		
		public sbyte[] RemainPlayer {
			get;
			private set;
		}
		
		public sbyte StartRoundPosition {
			get;
			private set;
		}
		
		public string FirstCard {
			get;
			private set;
		}
		
		/// <summary>
		/// StartRoundPosition is looked up as a player id, not a seat index; null when no seat
		/// carries that id.
		/// </summary>
		public RamiPlayerInfo PlayerStartsRound
		{
			get { return SearchById(StartRoundPosition); }
		}
		
		/// <summary>
		/// Clears AbleActions after the seats are rebuilt, so no move passes HasAction until the
		/// next PlayerActive arrives.
		/// </summary>
		public override void InitPlayer<T>(int numberPlayer)
		{
			base.InitPlayer<T>(numberPlayer);
			AbleActions = null;
		}
		
		/// <summary>
		/// Seat 0 is skipped because South is the local player; every other slot is joined with NPC
		/// data for the same index.
		/// </summary>
		public override void InitOfflineMode(BaseServerOffline serverOffline)
		{
			base.InitOfflineMode(serverOffline);
			for (int i = 1; i < Players.Count; i++) {
				HandlePlayerJoin(_serverOffline.GetNPCData(i));
			}
		}
		
		/// <summary>
		/// The cast assumes the offline server is a RamiServerOffline; the game is configured from
		/// the table's variant and end-game points before it starts.
		/// </summary>
		public override void StartServerOffline()
		{
			base.StartServerOffline();
			RamiServerOffline ramiServerOffline = _serverOffline as RamiServerOffline;
			ramiServerOffline.InitGame(GlobalManager.TableManager.Variant, GlobalManager.TableManager.EndGamePoint);
			ramiServerOffline.StartGame();
		}
		
		/// <summary>
		/// Order matters: entering offline mode rebuilds the four seats, which InitOfflineMode then
		/// fills with NPCs, and only then is the game configured and started.
		/// </summary>
		public override void ReplayOffline()
		{
			base.ReplayOffline();
			HandlerEnterOfflineMode();
			InitOfflineMode(_serverOffline);
			
			RamiServerOffline ramiServerOffline = _serverOffline as RamiServerOffline;
			ramiServerOffline.InitGame(GlobalManager.TableManager.Variant, GlobalManager.TableManager.EndGamePoint);
			ramiServerOffline.StartGame();
		}
		
		/// <summary>
		/// Always creates four seats, whatever the variant; unused seats keep player id -1 after
		/// Reset.
		/// </summary>
		public override void HandlerEnterOfflineMode()
		{
			base.HandlerEnterOfflineMode();
			this.InitPlayer<RamiPlayerInfo>(NUM_MAX_PLAYER);
		}
        
		/// <summary>
		/// Every listed card must be in South's hand; an empty array passes that part, while a null
		/// array throws on Length.
		/// </summary>
		public bool CanPlayCards(string[] cards, PlayerAction action = PlayerAction.Play)
		{
			return CanPlay() && isContainCards(cards) && HasAction(action);
		}
		
		public bool CanPlayCard(string card, PlayerAction action = PlayerAction.Play)
		{
			return CanPlay() && South.Cards.Contains(card) && HasAction(action);
		}
		
		private bool isContainCards(string[] cards)
		{
			for (int i = 0; i < cards.Length; i++) {
				if (!South.Cards.Contains(cards[i])){
					return false;}
			}
			return true;
		}
        
		/// <summary>
		/// Linear scan comparing each sbyte entry with the enum's integer value.
		/// </summary>
		public bool HasAction(PlayerAction pa)
		{
			if (AbleActions == null) {
				return false;
			}
            
			for (int j = 0; j < AbleActions.Length; j++) {
				if (AbleActions[j] == (int)pa) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Take Action draw/take/play/discard
		/// Sent keys:<br/>
		/// a: player action id<br/>
		/// c: card code<br/>
		/// l: group position<br/>
		/// p: layoff position<br/>
		/// </summary>
		public void TakeActionPlayer(PlayerAction action, string card = null, string[] cards = null, sbyte groupPosition = -2, sbyte layoffPosition = -2)
		{
			// A position equal to -1 is left out of the message; PlayCards passes -1 for any
			// position it does not use.
			ISFSObject option = new SFSObject();
			option.PutByte("a", (byte)action);
			
			if (groupPosition != -1) {
				option.PutByte("l", (byte)groupPosition);
			}
			
			if (layoffPosition != -1) {
				option.PutByte("p", (byte)layoffPosition);
			}
			
			// A single card takes precedence; otherwise several codes go into the same key joined
			// by commas, e.g. {"a","b","c"} becomes "a,b,c".
			if (card != null && !string.IsNullOrEmpty(card)){
				option.PutUtfString("c", card);
			}
			else if (cards != null && cards.Length > 0){
				option.PutUtfString("c", string.Join(",", cards));
			}
			Send(option);
		}
        
		/// <summary>
		/// Sends the Buyback action id with the player's yes/no answer under key "b".
		/// </summary>
		public void Buyback(bool isBuyback)
		{
			ISFSObject option = new SFSObject();
			option.PutByte("a", (byte)PlayerAction.Buyback);
			option.PutBool("b", isBuyback);
			Send(option);
		}
	
		/// <summary>
		/// Take and Draw involve no card from the hand, so only CanPlay is checked here and the
		/// server rules on the rest.
		/// </summary>
		public void TakeCard()
		{
			if (CanPlay()) {
				TakeActionPlayer(PlayerAction.Take);
			}
		}
		public void Draw()
		{
			if (CanPlay()) {
				TakeActionPlayer(PlayerAction.Draw);
			}
		}
		
		/// <summary>
		/// Sent only when the card is in South's hand and Discard is among the allowed actions.
		/// </summary>
		public void Discard(string card)
		{
			if (CanPlayCard(card, PlayerAction.Discard)) {
				TakeActionPlayer(PlayerAction.Discard, card);
			}
		}
		
		/// <summary>
		/// The group and layoff positions are forwarded unchanged; at their default of -1 they are
		/// left out of the message.
		/// </summary>
		public void PlayCards(string[] cards, sbyte groupPosition = -1, sbyte layoffPosition = -1)
		{
			if (CanPlayCards(cards, PlayerAction.Play)) {
				TakeActionPlayer(PlayerAction.Play, cards: cards, groupPosition: groupPosition, layoffPosition: layoffPosition);
			}
		}
		
		/// <summary>
		/// Rebuilds seat ids around the local player; a southPlayerId of -1 or less clears every
		/// seat instead.
		/// </summary>
		public override void Reset(sbyte southPlayerId = -1, bool offlineMode = false)
		{
			// Seat 0 is skipped here because South is handled below, in one of the two branches.
			for (int playerI = 1; playerI < Players.Count; playerI++) {
				Players[playerI].Reset();
				OnPlayerLeave(Players[playerI]);
			}
            
			if (southPlayerId > -1) {
				South.PlayerId = southPlayerId;
                
				RamiGameVariant variant = GlobalManager.TableManager.Variant;
				// Two-player: only North is used. South 1 gives North (1+1)%2 = 0.
				if (GlobalManager.TableManager.Variant == RamiGameVariant.TwoPlayer) {
					North.PlayerId = (sbyte)((South.PlayerId + 1) % 2);
					West.PlayerId = -1;
					East.PlayerId = -1;
				} else if (GlobalManager.TableManager.Variant == RamiGameVariant.ThreePlayer) {
					// Three-player: West is unused. South 1 gives North 2%3 = 2 and East 3%3 = 0.
					West.PlayerId = -1;
					North.PlayerId = (sbyte)((South.PlayerId + 1) % 3);
					East.PlayerId = (sbyte)((South.PlayerId + 2) % 3);
				} else {
					// Unknown falls back to FourPlayer so that the modulus below is a real variant
					// value.
					if (variant == RamiGameVariant.Unknown) {
						variant = RamiGameVariant.FourPlayer;
					}
					// The variant's numeric value is the modulus. If it is 4 and South is 2, then
					// West is 3, North is 0 and East is 1.
					West.PlayerId = (sbyte)((South.PlayerId + 1) % (int)variant);
					North.PlayerId = (sbyte)((South.PlayerId + 2) % (int)variant);
					East.PlayerId = (sbyte)((South.PlayerId + 3) % (int)variant);
				}
				
				// Offline play without an account profile falls back to the offline server's name
				// and a default gender.
				if (offlineMode) {
					if (GlobalManager.wsManager.Account.Profile != null) {
						MyPlayer.Parse(GlobalManager.wsManager.Account.Profile);
					} else {
						MyPlayer.ParseDefault(_serverOffline.GetMyName(), WebService.Account.Gender.Male);
					}
				} else {
					MyPlayer.Parse(GlobalManager.wsManager.Account.Profile);
				}
                
				OnPlayerJoin(MyPlayer);
			} else {
				// No local player: South is cleared and a leave event is raised for it.
				South.Reset();
				OnPlayerLeave(South);
			}
		}
		
		/// <summary>
		/// Ids matching no seat are ignored; otherwise the seat is cleared and a kicked event is
		/// raised.
		/// </summary>
		public void HandlePlayerKicked(LeaveMessage leaveMessage)
		{
			RamiPlayerInfo playerInfo = SearchById(leaveMessage.PlayerId);
			
			if (playerInfo != null) {
				playerInfo.Reset();
				OnPlayerKicked(new PlayerEventArgs(playerInfo));
			}
		}
		
		/// <summary>
		/// Checks seats in the order South, West, North, East and returns the first one with that
		/// id.
		/// </summary>
		public RamiPlayerInfo SearchById(int playerId)
		{
			if (playerId == South.PlayerId) {
				return South;
			} else if (playerId == West.PlayerId) {
				return West;
			} else if (playerId == North.PlayerId) {
				return North;
			} else if (playerId == East.PlayerId) {
				return East;
			}
			return null;
		}
		
		/// <summary>
		/// The base handler always runs first. The result is true for every command handled here
		/// and the base's value for any other.
		/// </summary>
		protected override bool OnHandleServerResponse(GameCommand cmd, ISFSObject param, bool isServerResponse = false)
		{
			bool retVal = base.OnHandleServerResponse(cmd, param, isServerResponse);
			
			switch (cmd) {
				case GameCommand.GameStart:
					IsPlayedGame = true;
					GameEnded = false;
					EloPenalty = param.GetInt("e");
					OnGameStart();
					break;

				case GameCommand.RoundStart:
					IsPlayedGame = true;
					GameEnded = false;
					GlobalManager.popupManager.HidePopup(PopupName.RoundEndPopup , false);
					// Runs before the new hand is added to South and before the deal event is
					// raised.
					ResetGameData();
					
					DealCardsMessage message = new DealCardsMessage(param);
					
					RemainPlayer = message.RemainPlayerId;
					StartRoundPosition = message.StartPosition;
					// The starting position doubles as the first active player id.
					ActivePlayerId = StartRoundPosition;
					FirstCard = message.FirstCard;
					
					South.AddCards(message.Cards);
                    
					OnDealCards(new DealCardsEventArgs(message));
					break;
					
				case GameCommand.PlayerActive:
					RamiPlayerActiveMessage msg = new RamiPlayerActiveMessage(param);
					AbleActions = msg.AbleActions;
					ActivePlayerId = msg.PlayerId;
					// Draw is offered only at the start of a turn, so the timer starts and the
					// active event fires once per turn, not on each later update.
					if (HasAction(PlayerAction.Draw)){
						SetActionTimer();
						OnPlayerActive(new PlayerActiveEventArgs(msg));
					}
					
					// Raised for every PlayerActive, so the view can refresh its controls from the
					// new AbleActions.
					OnPlayerActiveControl(new PlayerActiveEventArgs(msg));
					break;
				
				// Both commands carry the same message layout and are handled identically.
				case GameCommand.PlayerAction:
				case GameCommand.RamiDrawPlayerAction:
					PlayerActionMessage mess = new PlayerActionMessage(param);
					// Must be set before the casts below, which act on ActivePlayer.
					ActivePlayerId = mess.PlayerId;
					switch (mess.ActionType) {
						case PlayerAction.Play:
							((RamiPlayerInfo)ActivePlayer).Parse(mess);
							// A joker won back from a meld goes into the acting player's hand
							// after the meld's cards leave it.
							if (!string.IsNullOrEmpty(mess.JokerTakeBack)) {
								((RamiPlayerInfo)ActivePlayer).AddJokerCard(mess.JokerTakeBack);
							}
							OnPlayerAction(new PlayEventArgs(mess));
							break;
							
						case PlayerAction.Discard:
							((RamiPlayerInfo)ActivePlayer).Discard(mess);
							OnDiscard(new PlayEventArgs(mess));
							// A discard ends the turn, so the timer stops and the deactivation
							// event follows.
							actionTimer.ResetTimer();
							OnPlayerDeactive();
							break;
                                
						case PlayerAction.Draw:
							// Only South's hand records the drawn card; for other seats only the
							// event is raised.
							if ((IsActivePlayerSouth) && (!string.IsNullOrEmpty(mess.DrawCard))) {
								South.AddDrawCards(mess.DrawCard);
							}
							OnDraw(new DrawEventArgs(mess));
							break;
							
						case PlayerAction.Take:
							if ((IsActivePlayerSouth) && (!string.IsNullOrEmpty(mess.TakeCard))) {
								South.AddDrawCards(mess.TakeCard);
							}
							OnTakeCard(new PlayEventArgs(mess));
							break;
					}
					break;
				
				case GameCommand.RoundEnd:
					EndRoundData = new RoundEndMessage(param);
					OnRoundEnd(new EndRoundEventArgs(EndRoundData));
					break;
				
				case GameCommand.RamiBuyback:
					BuybackMessage data = new BuybackMessage(param);
					OnBuyback(new BuybackArgs(data));
					break;
				
				case GameCommand.RamiWinRami:
					OnWinRummy();
					break;
					
				case GameCommand.GameEnd:
					RamiGameEndMessage gameEndMsg = new RamiGameEndMessage(param);
					// The end-game popup opens only when the table status is Undefined.
					if (GlobalManager.TableManager.Status == TableStatus.Undefined) {
						GlobalManager.popupManager.ShowPopup(PopupName.EndGamePopup , gameEndMsg);
					}
					
					OnGameEnd(gameEndMsg);
					break;

				case GameCommand.RamiFailAction:
					OnActionFail();
					break;
					
				// A bot leaving is handled exactly like a kick.
				case GameCommand.RamiLeaveBot:
					HandlePlayerKicked(new LeaveMessage(param));
					break;
					
				default:
					return retVal;

			}
			return true;
		}
		
		/// <summary>
		/// Only South's turn runs a timer, and canPlay is set here. The repeat count is WaitingTime
		/// in thousandths, rounded up: 15500 gives 16.
		/// </summary>
		private void SetActionTimer()
		{
			canPlay = ActivePlayerId == South.PlayerId;
			if (canPlay) {
				actionTimer.ResetTimer();
				actionTimer.Repeat = (int)Mathf.Ceil(WaitingTime / 1000f);
				actionTimer.StartTimer();
			}
		}
		
		/// <summary>
		/// Each raiser checks for subscribers first; events with no payload are raised with null
		/// args.
		/// </summary>
		protected virtual void OnPlayerActiveControl(PlayerActiveEventArgs e)
		{
			if (PlayerActiveControlHandler != null) {
				PlayerActiveControlHandler(this, e);
			}
		}
		
		protected virtual void OnBuyback(BuybackArgs e)
		{
			if (BuybackActionHandler != null) {
				BuybackActionHandler(this, e);
			}
		}
		
		protected virtual void OnWinRummy()
		{
			if (WinRummyHandler != null) {
				WinRummyHandler(this, null);
			}
		}
		
		protected virtual void OnDealCards(DealCardsEventArgs e)
		{
			if (RoundStartHandler != null) {
				RoundStartHandler(this, e);
			}
		}
		
		protected virtual void OnDraw(DrawEventArgs e)
		{
			if (DrawHandler != null) {
				DrawHandler(this, e);
			}
		}
		
		protected virtual void OnRoundEnd(EndRoundEventArgs e)
		{
			if (RoundEndHandler != null) {
				RoundEndHandler(this, e);
			}
		}
		
		protected virtual void OnDiscard(PlayEventArgs e)
		{
			if (DiscardHandler != null) {
				DiscardHandler(this, e);
			}
		}
		
		protected virtual void OnActionFail()
		{
			if (ActionFailHandler != null) {
				ActionFailHandler(this, null);
			}
		}
		
		protected virtual void OnTakeCard(PlayEventArgs e)
		{
			if (TakeHandler != null) {
				TakeHandler(this, e);
			}	
		}
		
		protected virtual void OnPlayerAction(PlayEventArgs e)
		{
			if (PlayerActionHandler != null) {
				PlayerActionHandler(this, e);
			}	
		}
		
		protected virtual void OnGameStart()
		{
			if (GameStartHandler != null) {
				GameStartHandler(this, null);
			}
		}
		
		public class EndRoundEventArgs : EventArgs
		{
			public EndRoundEventArgs(RoundEndMessage message)
			{
				Message = message;
			}
			
			public RoundEndMessage Message {
				get;
				private set;
			}
		}
		
		public class PlayEventArgs : EventArgs
		{
			public PlayEventArgs(PlayerActionMessage message)
			{
				Message = message;
			}
			
			public PlayerActionMessage Message {
				get;
				private set;
			}
		}
		
		public class DrawEventArgs : EventArgs
		{
			public DrawEventArgs(PlayerActionMessage message)
			{
				Message = message;
			}
			
			public PlayerActionMessage Message {
				get;
				private set;
			}
		}
		
		public class DealCardsEventArgs : EventArgs
		{
			public DealCardsEventArgs(DealCardsMessage message)
			{
				Message = message;
			}
			
			public DealCardsMessage Message {
				get;
				private set;
			}
		}
		
		public class BuybackArgs : EventArgs
		{
			public BuybackArgs(BuybackMessage message)
			{
				Message = message;
			}
			
			public BuybackMessage Message {
				get;
				private set;
			}
		}
		
		public class EndRoundArgs : EventArgs
		{
			public EndRoundArgs(RoundEndMessage message)
			{
				Message = message;
			}
			
			public RoundEndMessage Message {
				get;
				private set;
			}
		}
	}
}
