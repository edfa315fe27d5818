// Stand-in for the game server's Rami game (other people's program): plays a full table's game
// plainly, so that the client's online in-game code runs, with the commands and keys that the
// client's messages read (those its RamiServerOffline sends offline). It DOES NOT JUDGE MELDS: a
// play is taken as sent when the player holds its cards. A request out of turn, or of cards not
// held, gets RamiFailAction; 254 in "l" or "p" means none.
// One deck of the client's CardManager, 10 cards a seat; bots (and seats left empty) and a player
// whose turn time runs out draw, then throw the card drawn. A round ends on an empty hand: each
// hand scores its CardManager points, and a total that reaches the table's points is out; while
// more than two were in play, the players out may buy back (CREDIT_BUY_BACK percent of the bet,
// the highest total of those in play) until the next round. The players pay their stakes when the
// game starts; the last one in wins the pot, credited to his account. Timers run on the frame
// clock: Tick is called every frame.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Com.Obdalio.ServerOffline.Rami.Card;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;

namespace Servers
{
	public class TableGame
	{
		/// <summary>A turn's time in milliseconds (GameStart "t"); the pause between two rounds is as long.</summary>
		public const int TurnTime = 15000;
		/// <summary>Seconds from a full table to the deal.</summary>
		public const float StartDelay = 3f;
		/// <summary>Seconds before each step (draw, throw) of a bot.</summary>
		public const float BotDelay = 1f;

		private const int HandSize = 10;
		private const byte None = 254;

		private readonly ServerTable _table;
		private readonly GameServer _server;
		private readonly ServerState _state;
		private readonly CardManager _cards = new CardManager();
		private readonly int _pot;
		private readonly List<string>[] _hands;
		private readonly short[] _totals;
		private readonly bool[] _out;
		/// <summary>The sizes of the melds on the table, in order.</summary>
		private readonly List<int> _melds = new List<int>();
		/// <summary>The players out who may still buy back, until the next round.</summary>
		private readonly List<sbyte> _offered = new List<sbyte>();
		private List<string> _stock;
		private List<string> _discard;
		private sbyte _starter = -1;
		/// <summary>The seat whose turn it is; -1 before a round.</summary>
		private sbyte _active = -1;
		/// <summary>The card the active player drew or took; null before he has.</summary>
		private string _drawn;
		/// <summary>When the deal, or the time-out (a bot's next step) of the turn, is due.</summary>
		private float _deadline;

		public TableGame(ServerTable table, GameServer server, ServerState state)
		{
			_table = table;
			_server = server;
			_state = state;
			_pot = table.Pot;
			_hands = table.Seats.Select(seat => new List<string>()).ToArray();
			_totals = new short[table.Variant];
			_out = new bool[table.Variant];
			_deadline = UnityEngine.Time.time + StartDelay;
			// The players' stakes make the pot.
			foreach (ServerTable.Seat seat in Users())
			{
				seat.User.Account.Chip -= table.Bet;
			}
			_state.SaveAccounts();
		}

		public void Tick()
		{
			if (UnityEngine.Time.time < _deadline)
			{
				return;
			}
			if (_active < 0)
			{
				StartRound();
				return;
			}
			if (_drawn == null)
			{
				if (!Draw(_active))
				{
					Take(_active);
				}
				if (IsBot(_active))
				{
					_deadline = UnityEngine.Time.time + BotDelay;
					return;
				}
			}
			Discard(_active, _hands[_active].Contains(_drawn) ? _drawn : _hands[_active].Last());
		}

		/// <summary>A request of a seated player (keys of RamiGameManager.TakeActionPlayer and Buyback).</summary>
		public void Handle(ServerUser user, ISFSObject data)
		{
			sbyte id = _table.FindSeat(user).Id;
			string[] cards = data.ContainsKey("c") ? data.GetUtfString("c").Split(',') : new string[0];
			int group = data.ContainsKey("l") && data.GetByte("l") != None ? data.GetByte("l") : -1;
			int place = data.ContainsKey("p") && data.GetByte("p") != None ? data.GetByte("p") : -1;
			bool done = false;
			switch ((PlayerAction)data.GetByte("a"))
			{
				case PlayerAction.Draw:
					done = id == _active && _drawn == null && Draw(id);
					break;
				case PlayerAction.Take:
					done = id == _active && _drawn == null && Take(id);
					break;
				case PlayerAction.Play:
					done = id == _active && _drawn != null && Play(id, cards, group, place);
					break;
				case PlayerAction.Discard:
					done = id == _active && _drawn != null && cards.Length == 1 && Discard(id, cards[0]);
					break;
				case PlayerAction.Buyback:
					done = Buyback(user, id, data.GetBool("b"));
					break;
			}
			if (!done)
			{
				_server.Send(user, Command(GameCommand.RamiFailAction), new SFSObject());
			}
		}

		#region Rounds
		private void StartRound()
		{
			if (_starter < 0)
			{
				ISFSObject start = new SFSObject();
				start.PutInt("e", 0);
				start.PutInt("t", TurnTime);
				SendAll(GameCommand.GameStart, start);
			}
			List<string> deck = new List<string>(_table.NextDeck ?? _cards.getRandomCards().Select(card => card.name));
			_table.NextDeck = null;
			List<sbyte> remain = new List<sbyte>();
			for (sbyte i = 0; i < _hands.Length; i++)
			{
				_hands[i].Clear();
				if (!_out[i])
				{
					remain.Add(i);
					_hands[i].AddRange(deck.GetRange(0, HandSize));
					deck.RemoveRange(0, HandSize);
				}
			}
			_discard = new List<string> { deck[0] };
			_stock = deck.GetRange(1, deck.Count - 1);
			_melds.Clear();
			_offered.Clear();
			_starter = NextInPlay(_starter);
			foreach (ServerTable.Seat seat in Users())
			{
				ISFSObject deal = new SFSObject();
				deal.PutUtfStringArray("c", _hands[seat.Id].ToArray());
				deal.PutUtfString("f", _discard[0]);
				deal.PutByte("s", (byte)_starter);
				deal.PutByteArray("r", Bytes(remain));
				_server.Send(seat.User, Command(GameCommand.RoundStart), deal);
			}
			BeginTurn(_starter);
		}

		private void BeginTurn(sbyte id)
		{
			_active = id;
			_drawn = null;
			_deadline = UnityEngine.Time.time + (IsBot(id) ? BotDelay : TurnTime / 1000f);
			SendActive();
		}

		private void SendActive()
		{
			PlayerAction[] actions = _drawn == null ? new[] { PlayerAction.Draw, PlayerAction.Take } : new[] { PlayerAction.Play, PlayerAction.Discard };
			ISFSObject data = new SFSObject();
			data.PutByte("i", (byte)_active);
			data.PutByteArray("a", new ByteArray(actions.Select(action => (byte)action).ToArray()));
			SendAll(GameCommand.PlayerActive, data);
		}

		private sbyte NextInPlay(sbyte id)
		{
			for (int step = 1; step <= _out.Length; step++)
			{
				sbyte next = (sbyte)((id + step + _out.Length) % _out.Length);
				if (!_out[next])
				{
					return next;
				}
			}
			return id;
		}

		private void EndRound()
		{
			_active = -1;
			_deadline = UnityEngine.Time.time + TurnTime / 1000f;
			int inPlay = _out.Count(o => !o);
			short[] points = new short[_out.Length];
			List<sbyte> ended = new List<sbyte>();
			for (sbyte i = 0; i < _out.Length; i++)
			{
				points[i] = (short)_hands[i].Sum(card => _cards.getCard(card).value);
				_totals[i] += points[i];
				if (!_out[i] && _totals[i] >= _table.MaxPoints)
				{
					_out[i] = true;
					ended.Add(i);
				}
			}
			// "m" lists the players offered the buyback: none when the round ends the game.
			bool gameOver = _out.Count(o => !o) <= 1;
			if (!gameOver && inPlay > 2)
			{
				_offered.AddRange(ended);
			}
			ISFSObject data = new SFSObject();
			data.PutByte("w", unchecked((byte)-1));
			data.PutShortArray("p", points);
			data.PutShortArray("t", _totals);
			data.PutByteArray("m", Bytes(_offered));
			SendAll(GameCommand.RoundEnd, data);

			if (gameOver)
			{
				EndGame();
			}
		}

		/// <summary>The last one in (or, when none is, the lowest total) wins the pot.</summary>
		private void EndGame()
		{
			sbyte winner = (sbyte)System.Array.IndexOf(_out, false);
			if (winner < 0)
			{
				winner = (sbyte)System.Array.IndexOf(_totals, _totals.Min());
			}
			int[] credits = new int[_out.Length];
			credits[winner] = _pot;
			ServerUser won = _table.Seats[winner].User;
			if (won != null)
			{
				won.Account.Chip += _pot;
				_state.SaveAccounts();
			}
			ServerTable.Seat[] seats = _table.Seats;
			ISFSObject data = new SFSObject();
			data.PutUtfStringArray("n", seats.Select(seat => seat.Name).ToArray());
			data.PutIntArray("ai", seats.Select(seat => seat.User == null ? 0 : seat.User.Account.Profile.Id).ToArray());
			data.PutIntArray("av", seats.Select(seat => seat.User == null ? 0 : seat.User.Account.Profile.Avatar).ToArray());
			data.PutByteArray("pi", new ByteArray(seats.Select(seat => (byte)seat.Id).ToArray()));
			data.PutByteArray("w", new ByteArray(new[] { (byte)winner }));
			data.PutIntArray("c", credits);
			data.PutIntArray("ne", new int[_out.Length]);
			data.PutIntArray("oe", new int[_out.Length]);
			SendAll(GameCommand.GameEnd, data);
			_table.Game = null;
		}
		#endregion

		#region Actions
		/// <summary>From the stock (refilled from the discard pile less its top when empty); the card goes to the drawer alone.</summary>
		private bool Draw(sbyte id)
		{
			if (_stock.Count == 0 && _discard.Count > 1)
			{
				string[] refill = _discard.GetRange(0, _discard.Count - 1).ToArray();
				CardManager.Shuffle(refill);
				_stock = new List<string>(refill);
				_discard.RemoveRange(0, refill.Length);
			}
			if (_stock.Count == 0)
			{
				return false;
			}
			_drawn = _stock[_stock.Count - 1];
			_stock.RemoveAt(_stock.Count - 1);
			_hands[id].Add(_drawn);
			foreach (ServerTable.Seat seat in Users())
			{
				ISFSObject data = ActionData(id, PlayerAction.Draw);
				if (seat.Id == id)
				{
					data.PutUtfString("c", _drawn);
				}
				_server.Send(seat.User, Command(GameCommand.PlayerAction), data);
			}
			SendActive();
			return true;
		}

		private bool Take(sbyte id)
		{
			if (_discard.Count == 0)
			{
				return false;
			}
			_drawn = _discard[_discard.Count - 1];
			_discard.RemoveAt(_discard.Count - 1);
			_hands[id].Add(_drawn);
			ISFSObject data = ActionData(id, PlayerAction.Take);
			data.PutUtfString("c", _drawn);
			SendAll(GameCommand.PlayerAction, data);
			SendActive();
			return true;
		}

		/// <summary>A new meld (group -1) or a lay-off on meld group at place (-1: at its end); not judged.</summary>
		private bool Play(sbyte id, string[] cards, int group, int place)
		{
			List<string> hand = new List<string>(_hands[id]);
			if (cards.Length == 0 || group >= _melds.Count || !cards.All(hand.Remove))
			{
				return false;
			}
			_hands[id] = hand;
			ISFSObject data = ActionData(id, PlayerAction.Play);
			data.PutUtfString("c", string.Join(",", cards));
			if (group < 0)
			{
				_melds.Add(cards.Length);
			}
			else
			{
				place = place < 0 || place > _melds[group] ? _melds[group] : place;
				_melds[group] += cards.Length;
				data.PutByte("l", (byte)group);
				data.PutByte("p", (byte)place);
			}
			SendAll(GameCommand.PlayerAction, data);
			if (hand.Count == 0)
			{
				EndRound();
			}
			else
			{
				SendActive();
			}
			return true;
		}

		/// <summary>Ends the turn, or the round when the hand is empty.</summary>
		private bool Discard(sbyte id, string card)
		{
			if (!_hands[id].Remove(card))
			{
				return false;
			}
			_discard.Add(card);
			ISFSObject data = ActionData(id, PlayerAction.Discard);
			data.PutUtfString("c", card);
			SendAll(GameCommand.PlayerAction, data);
			if (_hands[id].Count == 0)
			{
				EndRound();
			}
			else
			{
				BeginTurn(NextInPlay(id));
			}
			return true;
		}

		/// <summary>A yes from a player offered the buyback pays for it and puts him back in with the highest total in play.</summary>
		private bool Buyback(ServerUser user, sbyte id, bool yes)
		{
			if (!_offered.Remove(id))
			{
				return false;
			}
			if (!yes)
			{
				return true;
			}
			int cost = _table.IsTraining ? 0 : _table.Bet * int.Parse(_state.Seed.Parameters["CREDIT_BUY_BACK"]) / 100;
			if (user.Account.Chip < cost)
			{
				return false;
			}
			user.Account.Chip -= cost;
			_state.SaveAccounts();
			_totals[id] = Enumerable.Range(0, _out.Length).Where(i => !_out[i]).Max(i => _totals[i]);
			_out[id] = false;
			ISFSObject data = new SFSObject();
			data.PutByte("i", (byte)id);
			data.PutShort("t", _totals[id]);
			SendAll(GameCommand.RamiBuyback, data);
			return true;
		}
		#endregion

		private bool IsBot(sbyte id)
		{
			return _table.Seats[id].User == null;
		}

		private IEnumerable<ServerTable.Seat> Users()
		{
			return _table.Seats.Where(seat => seat.User != null);
		}

		private void SendAll(GameCommand command, ISFSObject data)
		{
			foreach (ServerTable.Seat seat in Users())
			{
				_server.Send(seat.User, Command(command), data);
			}
		}

		private static ISFSObject ActionData(sbyte id, PlayerAction action)
		{
			ISFSObject data = new SFSObject();
			data.PutByte("i", (byte)id);
			data.PutByte("a", (byte)action);
			return data;
		}

		private static ByteArray Bytes(List<sbyte> ids)
		{
			return new ByteArray(ids.Select(id => (byte)id).ToArray());
		}

		private static string Command(GameCommand command)
		{
			return BaseGameManager.PREFIX + (short)command;
		}
	}
}
