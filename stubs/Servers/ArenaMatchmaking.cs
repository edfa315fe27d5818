// Stand-in for the game server's arena extension (other people's program): matchmaking of a
// player with an open account in a started arena. Find -> finding started and, a few seconds
// later on the frame clock, a match ready with a group (the player and bots) and the seed's time to
// answer; accept -> accepted with the streak and the next prize, finding stopped, and the arena
// table joined; decline or cancel -> finding stopped; the time running out (seen every frame) ->
// time out and finding stopped.
// Ids and keys are the client's (ArenaCommand, ArenaKey). No game logic of ours.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.WebService.Arena;

namespace Servers
{
	public class ArenaMatchmaking
	{
		/// <summary>Seconds from a find to its match.</summary>
		private const float FindTime = 3f;

		private readonly ServerState _state;
		private readonly GameServer _server;
		private readonly List<Group> _groups = new List<Group>();
		private readonly List<ServerUser> _finding = new List<ServerUser>();
		private int _lastGroupId;

		public ArenaMatchmaking(ServerState state, GameServer server)
		{
			_state = state;
			_server = server;
		}

		public void Handle(ServerUser user, ArenaCommand command, ISFSObject parameters)
		{
			switch (command)
			{
				case ArenaCommand.FindMatch:
					Find(user, parameters.GetInt(ArenaKey.ArenaId));
					break;
				case ArenaCommand.CancelFindMatch:
					Stop(user);
					break;
				case ArenaCommand.Reply:
					Reply(user, parameters.GetInt(ArenaKey.GroupId), parameters.GetBool(ArenaKey.Accept));
					break;
				case ArenaCommand.StatusCheck:
					ISFSObject status = new SFSObject();
					status.PutBool(ArenaKey.IsFindingMatch, _finding.Contains(user));
					_server.Send(user, Command(ArenaCommand.StatusCheck), status);
					break;
			}
		}

		/// <summary>
		/// Finds whose time came get their match; matches not answered in time end: their players
		/// get the time-out and stop finding.
		/// </summary>
		public void Tick()
		{
			foreach (Group group in _groups.ToList())
			{
				if (group.Deadline == 0f && UnityEngine.Time.time >= group.FoundTime)
				{
					group.Deadline = UnityEngine.Time.time + _state.Seed.MatchReadyTime / 1000f;
					ISFSObject ready = new SFSObject();
					ready.PutInt(ArenaKey.GroupId, group.Id);
					ready.PutInt(ArenaKey.Time, _state.Seed.MatchReadyTime);
					_server.Send(group.User, Command(ArenaCommand.MatchReady), ready);
				}
				else if (group.Deadline > 0f && UnityEngine.Time.time > group.Deadline)
				{
					_groups.Remove(group);
					_server.Send(group.User, Command(ArenaCommand.FindMatchTimeOut), new SFSObject());
					Stop(group.User);
				}
			}
		}

		/// <summary>The player is gone: his finding and his match end.</summary>
		public void Remove(ServerUser user)
		{
			_finding.Remove(user);
			_groups.RemoveAll(group => group.User == user);
		}

		private void Find(ServerUser user, int arenaId)
		{
			if (_finding.Contains(user))
			{
				return;
			}
			ArenaItem arena = _state.Seed.Arenas.Find(item => item.Id == arenaId);
			ArenaAccount account = user.Account.ArenaAccounts.Find(item => item.ArenaId == arenaId && item.Status == ArenaAccountStatus.PLAYING);
			if (arena == null || arena.Status != ArenaStatus.Started || account == null)
			{
				_server.Send(user, Command(ArenaCommand.ArenaNotAvailable), new SFSObject());
				return;
			}
			if (account.Streak >= arena.Prizes.Length)
			{
				_server.Send(user, Command(ArenaCommand.PlayerStreakMax), new SFSObject());
				return;
			}
			_finding.Add(user);
			_server.Send(user, Command(ArenaCommand.StartFinding), new SFSObject());
			_groups.Add(new Group(++_lastGroupId, user, arena, account, UnityEngine.Time.time + FindTime));
		}

		private void Stop(ServerUser user)
		{
			if (_finding.Remove(user))
			{
				_groups.RemoveAll(group => group.User == user);
				_server.Send(user, Command(ArenaCommand.StopFinding), new SFSObject());
			}
		}

		private void Reply(ServerUser user, int groupId, bool accept)
		{
			Group group = _groups.Find(g => g.Id == groupId && g.User == user);
			if (group == null)
			{
				return;
			}
			if (!accept)
			{
				Stop(user);
				return;
			}
			_groups.Remove(group);
			ISFSObject accepted = new SFSObject();
			accepted.PutInt(ArenaKey.Streak, group.Account.Streak);
			accepted.PutInt(ArenaKey.PrizeNext, int.Parse(group.Arena.Prizes[group.Account.Streak]));
			_server.Send(user, Command(ArenaCommand.Accepted), accepted);
			Stop(user);

			if (user.Table == null)
			{
				ServerTable table = _server.Tables.NewArenaTable(group.Arena);
				_server.Tables.Seat(user, table, TableCommand.JoinTable);
				_server.Tables.FillWithBots(table);
			}
		}

		private static string Command(ArenaCommand command)
		{
			return ArenaManager.PREFIX + (short)command;
		}

		/// <summary>
		/// A match for a player: its group id, arena, his account, when it is found and the time to
		/// answer by (0 until it is found).
		/// </summary>
		private class Group
		{
			public Group(int id, ServerUser user, ArenaItem arena, ArenaAccount account, float foundTime)
			{
				Id = id;
				User = user;
				Arena = arena;
				Account = account;
				FoundTime = foundTime;
			}

			public int Id { get; private set; }
			public ServerUser User { get; private set; }
			public ArenaItem Arena { get; private set; }
			public ArenaAccount Account { get; private set; }
			public float FoundTime { get; private set; }
			public float Deadline { get; set; }
		}
	}
}
