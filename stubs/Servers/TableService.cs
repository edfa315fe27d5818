// Stand-in for the game server's table extension (other people's program): create, play now,
// list, join (password checked), leave, play with bot and replay, each answered with the table's
// data and pushed to the sessions seated there. Command ids are the client's (TableCommand,
// GameCommand). It seats players and bots; a table full (bots included) with no game running
// starts its TableGame, ticked every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.WebService.Arena;

namespace Servers
{
	public class TableService
	{
		/// <summary>Language keys of a refused join ("e").</summary>
		private const string ErrorNotFound = "TABLE_ERROR_NOT_FOUND";
		private const string ErrorFull = "TABLE_ERROR_FULL";
		private const string ErrorWrongPassword = "TABLE_ERROR_WRONG_PASSWORD";
		private const string ErrorNoMoney = "NO_MONEY_POPUP_CONTENT";

		private readonly ServerState _state;
		private readonly GameServer _server;
		private int _lastId;

		public TableService(ServerState state, GameServer server)
		{
			_state = state;
			_server = server;
		}

		public List<ServerTable> All { get; } = new List<ServerTable>();

		public void Handle(ServerUser user, TableCommand command, ISFSObject parameters)
		{
			switch (command)
			{
				case TableCommand.CreateTable:
					Create(user, parameters);
					break;
				case TableCommand.PlayNow:
					PlayNow(user, parameters);
					break;
				case TableCommand.JoinTable:
					Join(user, parameters);
					break;
				case TableCommand.LeaveTable:
					// Answered also when the seat is already gone (a lost connection), so the client goes back.
					Remove(user);
					_server.Send(user, Command(TableCommand.LeaveTable), new SFSObject());
					break;
				case TableCommand.GetTables:
					ISFSArray tables = new SFSArray();
					foreach (ServerTable table in All.Where(t => !t.IsTraining && !t.IsSpecial))
					{
						tables.AddSFSObject(table.ListData());
					}
					ISFSObject list = new SFSObject();
					list.PutSFSArray("tb", tables);
					_server.Send(user, Command(TableCommand.GetTables), list);
					break;
				case TableCommand.PlayWithBot:
					PlayWithBot(user);
					break;
				case TableCommand.Replay:
					if (user.Table != null)
					{
						_server.Send(user, Command(TableCommand.Replay), user.Table.JoinData(user.Table.FindSeat(user)));
						StartWhenFull(user.Table);
					}
					break;
			}
		}

		/// <summary>Takes the player off his table (leave, logout, lost connection).</summary>
		public void Remove(ServerUser user)
		{
			ServerTable table = user.Table;
			if (table == null)
			{
				return;
			}
			ServerTable.Seat seat = table.FindSeat(user);
			seat.User = null;
			user.Table = null;
			if (!table.HasUser)
			{
				All.Remove(table);
				return;
			}
			ISFSObject leave = new SFSObject();
			leave.PutByte(PlayerInformationMessage.POSITION, (byte)seat.Id);
			PushToTable(table, GameCommandOf(GameCommand.PlayerLeave), leave);
			if (table.CreatorId == seat.Id)
			{
				table.CreatorId = table.Seats.First(s => s.User != null).Id;
				ISFSObject creator = new SFSObject();
				creator.PutByte("o", (byte)table.CreatorId);
				PushToTable(table, Command(TableCommand.ChangeCreator), creator);
			}
			PushPot(table);
		}

		/// <summary>Seats the player at the table (a free seat there) and tells everyone seated.</summary>
		public void Seat(ServerUser user, ServerTable table, TableCommand answer)
		{
			ServerTable.Seat seat = table.FreeSeat();
			seat.User = user;
			user.Table = table;
			_server.Send(user, Command(answer), table.JoinData(seat));
			foreach (ServerTable.Seat other in table.Seats.Where(s => s.User != null && s != seat))
			{
				_server.Send(other.User, GameCommandOf(GameCommand.PlayerJoin), seat.PlayerData());
			}
			PushPot(table);
			StartWhenFull(table);
		}

		/// <summary>Every frame: the running games.</summary>
		public void Tick()
		{
			foreach (ServerTable table in All.Where(t => t.Game != null).ToList())
			{
				table.Game.Tick();
			}
		}

		#region Requests
		private void Create(ServerUser user, ISFSObject parameters)
		{
			if (user.Table != null)
			{
				return;
			}
			bool isTraining = parameters.GetBool("t");
			int bet = parameters.GetInt("b");
			if (!isTraining && user.Account.Chip < bet)
			{
				Refuse(user, TableCommand.CreateTable, ErrorNoMoney);
				return;
			}
			ServerTable table = NewTable(parameters.GetByte("v"), bet, isTraining, parameters.GetUtfString("p"));
			Seat(user, table, TableCommand.CreateTable);
		}

		private void PlayNow(ServerUser user, ISFSObject parameters)
		{
			if (user.Table != null)
			{
				return;
			}
			byte variant = parameters.GetByte("v");
			int bet = parameters.GetInt("b");
			if (user.Account.Chip < bet)
			{
				Refuse(user, TableCommand.PlayNow, ErrorNoMoney);
				return;
			}
			ServerTable table = All.FirstOrDefault(t => !t.IsTraining && !t.IsSpecial && t.Password.Length == 0 && t.Bet == bet && t.HasFreeSeat
				&& (variant == (byte)RamiGameVariant.Any || t.Variant == variant));
			if (table == null)
			{
				table = NewTable(variant, bet, false, null);
			}
			Seat(user, table, TableCommand.PlayNow);
		}

		private void Join(ServerUser user, ISFSObject parameters)
		{
			if (user.Table != null)
			{
				return;
			}
			ServerTable table = All.Find(t => t.Id == parameters.GetInt("i"));
			if (table == null)
			{
				Refuse(user, TableCommand.JoinTable, ErrorNotFound);
			}
			else if (table.Password.Length > 0 && table.Password != (parameters.GetUtfString("p") ?? string.Empty))
			{
				Refuse(user, TableCommand.JoinTable, ErrorWrongPassword);
			}
			else if (!table.HasFreeSeat)
			{
				Refuse(user, TableCommand.JoinTable, ErrorFull);
			}
			else if (!table.IsTraining && user.Account.Chip < table.Bet)
			{
				Refuse(user, TableCommand.JoinTable, ErrorNoMoney);
			}
			else
			{
				Seat(user, table, TableCommand.JoinTable);
			}
		}

		private void PlayWithBot(ServerUser user)
		{
			if (user.Table != null)
			{
				FillWithBots(user.Table);
			}
		}

		/// <summary>Bots take the free seats; everyone seated hears each of them join.</summary>
		public void FillWithBots(ServerTable table)
		{
			List<string> names = _state.Seed.Bots ?? new List<string>();
			int next = 0;
			foreach (ServerTable.Seat seat in table.Seats.Where(s => s.IsFree))
			{
				seat.BotName = names.Count > 0 ? names[next++ % names.Count] : "Bot " + seat.Id;
				PushToTable(table, GameCommandOf(GameCommand.PlayerJoin), seat.PlayerData());
			}
			PushPot(table);
			StartWhenFull(table);
		}
		#endregion

		private void StartWhenFull(ServerTable table)
		{
			if (!table.HasFreeSeat && table.Game == null)
			{
				table.Game = new TableGame(table, _server, _state);
			}
		}

		private ServerTable NewTable(byte variant, int bet, bool isTraining, string password)
		{
			if (variant == (byte)RamiGameVariant.Any)
			{
				variant = (byte)RamiGameVariant.FourPlayer;
			}
			ServerTable table = new ServerTable(++_lastId, variant, bet, MaxPoints(bet, isTraining), isTraining, false, password);
			All.Add(table);
			return table;
		}

		/// <summary>A table of the arena's variant for a match, not listed in the lobby.</summary>
		public ServerTable NewArenaTable(ArenaItem arena)
		{
			ServerTable table = new ServerTable(++_lastId, (byte)arena.Variant, 0, MaxPoints(0, false), false, true, null);
			All.Add(table);
			return table;
		}

		/// <summary>The end-game points paired with the stake in the parameters (GAME_MAX_POINTS by CREDIT_PAY_FOR_JOIN's position).</summary>
		private int MaxPoints(int bet, bool isTraining)
		{
			Dictionary<string, string> parameters = _state.Seed.Parameters;
			if (isTraining)
			{
				return int.Parse(parameters["TRAINING_GAME_MAX_POINTS"].Split(',')[0]);
			}
			string[] bets = parameters["CREDIT_PAY_FOR_JOIN"].Split(',');
			string[] points = parameters["GAME_MAX_POINTS"].Split(',');
			int index = Array.FindIndex(bets, value => int.Parse(value) == bet);
			return int.Parse(points[Math.Max(0, Math.Min(index, points.Length - 1))]);
		}

		private void Refuse(ServerUser user, TableCommand answer, string languageKey)
		{
			ISFSObject refused = new SFSObject();
			refused.PutUtfString("e", languageKey);
			_server.Send(user, Command(answer), refused);
		}

		private void PushPot(ServerTable table)
		{
			ISFSObject info = new SFSObject();
			info.PutInt("j", table.Pot);
			PushToTable(table, Command(TableCommand.UpdateTableInfo), info);
		}

		private void PushToTable(ServerTable table, string command, ISFSObject parameters)
		{
			foreach (ServerTable.Seat seat in table.Seats.Where(s => s.User != null))
			{
				_server.Send(seat.User, command, parameters);
			}
		}

		private static string Command(TableCommand command)
		{
			return TableManager.PREFIX + (short)command;
		}

		private static string GameCommandOf(GameCommand command)
		{
			return BaseGameManager.PREFIX + (short)command;
		}
	}
}
