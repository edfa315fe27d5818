using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Com.Obdalio.ServerOffline.Rami.Card;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table.Rami;

namespace Com.Obdalio.ServerOffline.Rami
{
	/// <summary>
	/// The client's own Rami server for offline play: player id 0 is the local player, the others
	/// are NPCs. It takes the requests RamiGameManager sends (TakeResponse) and answers, through
	/// ResponseHandler, with the commands and keys an online server sends.
	/// </summary>
	public class RamiServerOffline : BaseServerOffline
	{
		/// <summary>
		/// A turn's time (milliseconds) sent in GameStart; the pause between two rounds is as long.
		/// </summary>
		public const int WAITING_TIME = 10000;

		private const int HAND_SIZE = 10;
		private const byte NO_POSITION = 254;
		private const sbyte LOCAL_PLAYER = 0;

		/// <summary>
		/// Seconds between two actions of an NPC.
		/// </summary>
		public float NPCDelay = 1f;

		/// <summary>
		/// The cards of the next deal in place of a shuffled deck (the hands seat by seat, the first
		/// discard, then the stock, drawn from its end); a run that needs a known deal sets it. A
		/// property, so that no scene data fills it.
		/// </summary>
		public List<string> NextDeck { get; set; }

		private readonly CardManager _cardManager = new CardManager();

		private int _numPlayers;
		private int _endGamePoint;
		private List<string>[] _hands;
		private List<string> _stock = new List<string>();
		private List<string> _discard = new List<string>();
		private List<List<string>> _melds = new List<List<string>>();
		private short[] _totals;
		private bool[] _out;
		private bool[] _meldedBefore;
		private bool _playedThisTurn;
		private sbyte _active = -1;
		private bool _hasDrawn;
		private bool _roundOver = true;
		private sbyte _roundStarter = -1;

		#region Game

		public void InitGame(RamiGameVariant variant, int endGamePoint)
		{
			StopAllCoroutines();
			_numPlayers = (variant == RamiGameVariant.TwoPlayer || variant == RamiGameVariant.ThreePlayer) ? (int)variant : 4;
			_endGamePoint = endGamePoint;
			_totals = new short[_numPlayers];
			_out = new bool[_numPlayers];
			_meldedBefore = new bool[_numPlayers];
			_hands = new List<string>[_numPlayers];
			for (int i = 0; i < _numPlayers; i++) {
				_hands[i] = new List<string>();
			}
			_active = -1;
			_roundStarter = -1;
			_roundOver = true;
		}

		/// <summary>
		/// The game starts on the next frame, once every view of the scene has started.
		/// </summary>
		public void StartGame()
		{
			StartCoroutine(StartGameRoutine());
		}

		private IEnumerator StartGameRoutine()
		{
			yield return null;
			ISFSObject data = new SFSObject();
			data.PutInt("e", 0);
			data.PutInt("t", WAITING_TIME);
			Send(GameCommand.GameStart, data);
			StartRound();
		}

		private void StartRound()
		{
			List<string> deck = new List<string>();
			if (NextDeck != null) {
				deck.AddRange(NextDeck);
				NextDeck = null;
			} else {
				foreach (Card.Card card in _cardManager.getRandomCards()) {
					deck.Add(card.name);
				}
			}

			List<sbyte> remain = new List<sbyte>();
			for (sbyte i = 0; i < _numPlayers; i++) {
				_hands[i].Clear();
				_meldedBefore[i] = false;
				if (!_out[i]) {
					remain.Add(i);
					_hands[i].AddRange(deck.GetRange(0, HAND_SIZE));
					deck.RemoveRange(0, HAND_SIZE);
				}
			}
			_discard.Clear();
			_discard.Add(deck[0]);
			deck.RemoveAt(0);
			_stock = deck;
			_melds.Clear();
			_roundOver = false;
			_roundStarter = NextInPlay(_roundStarter);

			ISFSObject data = new SFSObject();
			data.PutUtfStringArray("c", _hands[LOCAL_PLAYER].ToArray());
			data.PutUtfString("f", _discard[0]);
			data.PutByte("s", (byte)_roundStarter);
			data.PutByteArray("r", ToByteArray(remain));
			Send(GameCommand.RoundStart, data);

			BeginTurn(_roundStarter);
		}

		private sbyte NextInPlay(sbyte id)
		{
			for (int step = 1; step <= _numPlayers; step++) {
				sbyte next = (sbyte)((id + step + _numPlayers) % _numPlayers);
				if (!_out[next]) {
					return next;
				}
			}
			return id;
		}

		private void BeginTurn(sbyte id)
		{
			_active = id;
			_hasDrawn = false;
			_playedThisTurn = false;
			SendPlayerActive();
			if (id != LOCAL_PLAYER) {
				StartCoroutine(NPCTurn(id));
			}
		}

		private void SendPlayerActive()
		{
			List<sbyte> actions = new List<sbyte>();
			if (!_hasDrawn) {
				if (_stock.Count > 0 || _discard.Count > 1) {
					actions.Add((sbyte)PlayerAction.Draw);
				}
				if (_discard.Count > 0) {
					actions.Add((sbyte)PlayerAction.Take);
				}
			} else {
				actions.Add((sbyte)PlayerAction.Play);
				actions.Add((sbyte)PlayerAction.Discard);
			}
			ISFSObject data = new SFSObject();
			data.PutByte("i", (byte)_active);
			data.PutByteArray("a", ToByteArray(actions));
			Send(GameCommand.PlayerActive, data);
		}

		private void EndTurn()
		{
			if (_hands[_active].Count == 0) {
				EndRound(_active);
				return;
			}
			if (_playedThisTurn) {
				_meldedBefore[_active] = true;
			}
			BeginTurn(NextInPlay(_active));
		}

		/// <summary>
		/// Each other player in play scores his hand; a rami (out in one turn without having
		/// melded before) doubles them. Totals that reach the end-game point put their players out.
		/// </summary>
		private void EndRound(sbyte winner)
		{
			_roundOver = true;
			_active = -1;
			bool rami = !_meldedBefore[winner];
			if (rami) {
				Send(GameCommand.RamiWinRami, new SFSObject());
			}

			short[] points = new short[_numPlayers];
			List<sbyte> ended = new List<sbyte>();
			for (sbyte i = 0; i < _numPlayers; i++) {
				if (_out[i] || i == winner) {
					continue;
				}
				int sum = 0;
				foreach (string card in _hands[i]) {
					sum += _cardManager.getCard(card).value;
				}
				points[i] = (short)(rami ? sum * 2 : sum);
				_totals[i] += points[i];
				if (_totals[i] >= _endGamePoint) {
					_out[i] = true;
					ended.Add(i);
				}
			}

			ISFSObject data = new SFSObject();
			data.PutByte("w", rami ? (byte)winner : unchecked((byte)-1));
			data.PutShortArray("p", points);
			data.PutShortArray("t", (short[])_totals.Clone());
			data.PutByteArray("m", ToByteArray(ended));
			Send(GameCommand.RoundEnd, data);

			List<sbyte> remain = new List<sbyte>();
			for (sbyte i = 0; i < _numPlayers; i++) {
				if (!_out[i]) {
					remain.Add(i);
				}
			}
			if (remain.Count <= 1) {
				EndGame(remain.Count == 1 ? remain[0] : LowestTotal());
			} else {
				StartCoroutine(NextRound());
			}
		}

		private sbyte LowestTotal()
		{
			sbyte best = 0;
			for (sbyte i = 1; i < _numPlayers; i++) {
				if (_totals[i] < _totals[best]) {
					best = i;
				}
			}
			return best;
		}

		private IEnumerator NextRound()
		{
			yield return new WaitForSeconds(WAITING_TIME / 1000f);
			StartRound();
		}

		private void EndGame(sbyte winner)
		{
			string[] names = new string[_numPlayers];
			int[] zeros = new int[_numPlayers];
			int[] avatars = new int[_numPlayers];
			List<sbyte> ids = new List<sbyte>();
			for (sbyte i = 0; i < _numPlayers; i++) {
				names[i] = _playerNames[i];
				avatars[i] = i;
				ids.Add(i);
			}
			ISFSObject data = new SFSObject();
			data.PutUtfStringArray("n", names);
			data.PutIntArray("ai", zeros);
			data.PutIntArray("av", avatars);
			data.PutByteArray("pi", ToByteArray(ids));
			data.PutByteArray("w", ToByteArray(new List<sbyte> { winner }));
			data.PutIntArray("c", zeros);
			data.PutIntArray("ne", zeros);
			data.PutIntArray("oe", zeros);
			Send(GameCommand.GameEnd, data);
		}

		#endregion

		#region Requests

		/// <summary>
		/// A request of the local player (keys of RamiGameManager.TakeActionPlayer). One out of turn,
		/// out of order, of cards not held or breaking the rules gets RamiFailAction.
		/// </summary>
		public override void TakeResponse(ISFSObject data)
		{
			PlayerAction action = (PlayerAction)data.GetByte("a");
			if (action == PlayerAction.Buyback) {
				return;
			}
			string[] cards = data.ContainsKey("c") ? data.GetUtfString("c").Split(',') : new string[0];
			int group = data.ContainsKey("l") && data.GetByte("l") != NO_POSITION ? data.GetByte("l") : -1;
			int place = data.ContainsKey("p") && data.GetByte("p") != NO_POSITION ? data.GetByte("p") : -1;

			bool done = false;
			if (!_roundOver && _active == LOCAL_PLAYER) {
				switch (action) {
					case PlayerAction.Draw:
						done = DoDraw(LOCAL_PLAYER);
						break;
					case PlayerAction.Take:
						done = DoTake(LOCAL_PLAYER);
						break;
					case PlayerAction.Play:
						done = DoPlay(LOCAL_PLAYER, cards, group, place);
						break;
					case PlayerAction.Discard:
						done = cards.Length == 1 && DoDiscard(LOCAL_PLAYER, cards[0]);
						break;
				}
			}
			if (!done) {
				Send(GameCommand.RamiFailAction, new SFSObject());
			}
		}

		private bool DoDraw(sbyte id)
		{
			if (_hasDrawn) {
				return false;
			}
			if (_stock.Count == 0 && _discard.Count > 1) {
				string top = _discard[_discard.Count - 1];
				_discard.RemoveAt(_discard.Count - 1);
				string[] refill = _discard.ToArray();
				CardManager.Shuffle(refill);
				_stock = new List<string>(refill);
				_discard.Clear();
				_discard.Add(top);
			}
			if (_stock.Count == 0) {
				return false;
			}
			string card = _stock[_stock.Count - 1];
			_stock.RemoveAt(_stock.Count - 1);
			_hands[id].Add(card);
			_hasDrawn = true;

			ISFSObject data = ActionData(id, PlayerAction.Draw);
			if (id == LOCAL_PLAYER) {
				data.PutUtfString("c", card);
			}
			Send(GameCommand.PlayerAction, data);
			SendPlayerActive();
			return true;
		}

		private bool DoTake(sbyte id)
		{
			if (_hasDrawn || _discard.Count == 0) {
				return false;
			}
			string card = _discard[_discard.Count - 1];
			_discard.RemoveAt(_discard.Count - 1);
			_hands[id].Add(card);
			_hasDrawn = true;

			ISFSObject data = ActionData(id, PlayerAction.Take);
			data.PutUtfString("c", card);
			Send(GameCommand.PlayerAction, data);
			SendPlayerActive();
			return true;
		}

		/// <summary>
		/// A new meld (group -1) or a lay-off on meld group; place is where the cards go in it
		/// (-1: wherever they fit).
		/// </summary>
		private bool DoPlay(sbyte id, string[] cards, int group, int place)
		{
			if (!_hasDrawn || cards.Length == 0 || !Holds(id, cards)) {
				return false;
			}

			ISFSObject data = ActionData(id, PlayerAction.Play);
			if (group < 0) {
				List<string> meld = NormalizeMeld(new List<string>(cards));
				if (meld == null) {
					return false;
				}
				_melds.Add(meld);
				data.PutUtfString("c", string.Join(",", meld.ToArray()));
			} else {
				if (group >= _melds.Count) {
					return false;
				}
				LayOff layOff = TryLayOff(_melds[group], cards, place);
				if (layOff == null) {
					return false;
				}
				_melds[group] = layOff.Meld;
				data.PutUtfString("c", string.Join(",", layOff.Cards.ToArray()));
				data.PutByte("l", (byte)group);
				data.PutByte("p", (byte)layOff.Place);
				if (layOff.Joker != null) {
					data.PutUtfString("j", layOff.Joker);
					_hands[id].Add(layOff.Joker);
				}
			}
			foreach (string card in cards) {
				_hands[id].Remove(card);
			}
			_playedThisTurn = true;
			Send(GameCommand.PlayerAction, data);

			if (_hands[id].Count == 0) {
				EndTurn();
			} else {
				SendPlayerActive();
			}
			return true;
		}

		private bool DoDiscard(sbyte id, string card)
		{
			if (!_hasDrawn || !_hands[id].Contains(card)) {
				return false;
			}
			_hands[id].Remove(card);
			_discard.Add(card);
			ISFSObject data = ActionData(id, PlayerAction.Discard);
			data.PutUtfString("c", card);
			Send(GameCommand.PlayerAction, data);
			EndTurn();
			return true;
		}

		private bool Holds(sbyte id, string[] cards)
		{
			List<string> hand = new List<string>(_hands[id]);
			foreach (string card in cards) {
				if (!hand.Remove(card)) {
					return false;
				}
			}
			return true;
		}

		#endregion

		#region NPC

		/// <summary>
		/// Takes the top discard when it completes a meld, else draws; plays every meld and lay-off
		/// it can; discards its highest card.
		/// </summary>
		private IEnumerator NPCTurn(sbyte id)
		{
			yield return new WaitForSeconds(NPCDelay);
			List<string> hand = _hands[id];
			string top = _discard.Count > 0 ? _discard[_discard.Count - 1] : null;
			bool take = false;
			if (top != null) {
				List<string> withTop = new List<string>(hand);
				withTop.Add(top);
				take = FindMeld(withTop, top) != null || FindLayOff(new List<string> { top }) != null;
			}
			if (!(take && DoTake(id)) && !DoDraw(id)) {
				DoTake(id);
			}

			while (true) {
				yield return new WaitForSeconds(NPCDelay);
				List<string> meld = FindMeld(hand, null);
				int[] layOff = meld == null ? FindLayOff(hand) : null;
				if (meld == null && layOff == null) {
					break;
				}
				bool played = meld != null
					? DoPlay(id, meld.ToArray(), -1, -1)
					: DoPlay(id, new string[] { hand[layOff[0]] }, layOff[1], -1);
				if (!played) {
					break;
				}
				if (_roundOver) {
					yield break;
				}
			}

			string discard = null;
			int highest = -1;
			foreach (string card in hand) {
				int value = IsJoker(card) ? -1 : _cardManager.getCard(card).value;
				if (discard == null || value > highest) {
					discard = card;
					highest = value;
				}
			}
			DoDiscard(id, discard);
		}

		/// <summary>
		/// A meld that the cards hold (and that holds mustHold, when given), or null.
		/// </summary>
		private List<string> FindMeld(List<string> cards, string mustHold)
		{
			string joker = cards.Find(IsJoker);
			List<string> reals = cards.FindAll(c => !IsJoker(c));
			List<List<string>> candidates = new List<List<string>>();

			// sets
			foreach (CardRank rank in CardManager.ValueRanks) {
				List<string> set = new List<string>();
				foreach (string card in reals) {
					Card.Card c = _cardManager.getCard(card);
					if (c.rank == rank && !set.Exists(s => _cardManager.getCard(s).suit == c.suit)) {
						set.Add(card);
					}
				}
				if (set.Count >= 3) {
					candidates.Add(set);
				} else if (set.Count == 2 && joker != null) {
					set.Add(joker);
					candidates.Add(set);
				}
			}

			// runs, Ace low then Ace high
			foreach (bool aceHigh in new bool[] { false, true }) {
				foreach (CardSuit suit in new CardSuit[] { CardSuit.Club, CardSuit.Spade, CardSuit.Heart, CardSuit.Diamond }) {
					string[] byValue = new string[15];
					foreach (string card in reals) {
						if (_cardManager.getCard(card).suit == suit) {
							byValue[RunValue(card, aceHigh)] = card;
						}
					}
					for (int start = 1; start <= 12; start++) {
						List<string> run = new List<string>();
						bool jokerUsed = false;
						for (int v = start; v <= 14; v++) {
							if (byValue[v] != null) {
								run.Add(byValue[v]);
							} else if (joker != null && !jokerUsed && run.Count > 0 && v < 14 && byValue[v + 1] != null) {
								run.Add(joker);
								jokerUsed = true;
							} else {
								break;
							}
						}
						if (run.Count >= 3) {
							candidates.Add(run);
						} else if (run.Count == 2 && joker != null && !jokerUsed) {
							run.Add(joker);
							candidates.Add(run);
						}
					}
				}
			}

			foreach (List<string> candidate in candidates) {
				if ((mustHold == null || candidate.Contains(mustHold)) && NormalizeMeld(candidate) != null) {
					return candidate;
				}
			}
			return null;
		}

		/// <summary>
		/// {index of the card in cards, index of the meld} of a single card that can be laid off,
		/// real cards first; or null.
		/// </summary>
		private int[] FindLayOff(List<string> cards)
		{
			foreach (bool jokers in new bool[] { false, true }) {
				for (int i = 0; i < cards.Count; i++) {
					if (IsJoker(cards[i]) != jokers) {
						continue;
					}
					for (int m = 0; m < _melds.Count; m++) {
						if (TryLayOff(_melds[m], new string[] { cards[i] }, -1) != null) {
							return new int[] { i, m };
						}
					}
				}
			}
			return null;
		}

		#endregion

		#region Rules

		private class LayOff
		{
			public List<string> Meld;
			public List<string> Cards;
			public int Place;
			public string Joker;
		}

		/// <summary>
		/// The real card that a meld's joker stands for takes its place and gives it back; other
		/// cards go in at place, or at the end or the start, where the meld stays a meld.
		/// </summary>
		private LayOff TryLayOff(List<string> meld, string[] cards, int place)
		{
			int jokerIndex = meld.FindIndex(IsJoker);
			if (cards.Length == 1 && jokerIndex >= 0 && !IsJoker(cards[0])) {
				List<string> replaced = new List<string>(meld);
				replaced[jokerIndex] = cards[0];
				if (IsMeld(replaced)) {
					return new LayOff { Meld = replaced, Cards = new List<string>(cards), Place = jokerIndex, Joker = meld[jokerIndex] };
				}
			}

			List<int> places = new List<int>();
			if (place >= 0 && place <= meld.Count) {
				places.Add(place);
			}
			places.Add(meld.Count);
			places.Add(0);

			List<List<string>> orders = new List<List<string>>();
			orders.Add(new List<string>(cards));
			foreach (bool aceHigh in new bool[] { false, true }) {
				List<string> sorted = new List<string>(cards);
				sorted.Sort((a, b) => SortValue(a, aceHigh).CompareTo(SortValue(b, aceHigh)));
				orders.Add(sorted);
			}

			foreach (int p in places) {
				foreach (List<string> order in orders) {
					List<string> candidate = new List<string>(meld);
					candidate.InsertRange(p, order);
					if (IsMeld(candidate)) {
						return new LayOff { Meld = candidate, Cards = order, Place = p };
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The cards of a new meld in the order they lie on the table (a run in order, its joker
		/// in its gap or at an end), or null when they make no meld.
		/// </summary>
		private List<string> NormalizeMeld(List<string> cards)
		{
			List<string> reals = cards.FindAll(c => !IsJoker(c));
			List<string> jokers = cards.FindAll(IsJoker);
			if (jokers.Count > 1 || reals.Count == 0) {
				return null;
			}

			List<string> set = new List<string>(reals);
			set.AddRange(jokers);
			if (IsMeld(set) && IsSet(set)) {
				return set;
			}

			foreach (bool aceHigh in new bool[] { false, true }) {
				List<string> sorted = new List<string>(reals);
				sorted.Sort((a, b) => RunValue(a, aceHigh).CompareTo(RunValue(b, aceHigh)));
				int min = RunValue(sorted[0], aceHigh);
				int max = RunValue(sorted[sorted.Count - 1], aceHigh);
				List<string> run = new List<string>();
				int next = 0;
				bool jokerLeft = jokers.Count == 1;
				for (int v = min; v <= max; v++) {
					if (next < sorted.Count && RunValue(sorted[next], aceHigh) == v) {
						run.Add(sorted[next]);
						next++;
					} else if (jokerLeft) {
						run.Add(jokers[0]);
						jokerLeft = false;
					} else {
						run = null;
						break;
					}
				}
				if (run == null || next < sorted.Count) {
					continue;
				}
				if (jokerLeft) {
					if (max < 14) {
						run.Add(jokers[0]);
					} else {
						run.Insert(0, jokers[0]);
					}
				}
				if (IsMeld(run)) {
					return run;
				}
			}
			return null;
		}

		/// <summary>
		/// A set (3 or 4 cards of one rank, suits all different) or a run (3 or more cards of one
		/// suit in this order, Ace low or high, no wrap), with at most one joker.
		/// </summary>
		private bool IsMeld(List<string> meld)
		{
			if (meld.Count < 3) {
				return false;
			}
			List<string> reals = meld.FindAll(c => !IsJoker(c));
			if (meld.Count - reals.Count > 1) {
				return false;
			}
			if (IsSet(meld)) {
				return true;
			}

			CardSuit suit = _cardManager.getCard(reals[0]).suit;
			if (reals.Exists(c => _cardManager.getCard(c).suit != suit)) {
				return false;
			}
			int firstReal = meld.FindIndex(c => !IsJoker(c));
			foreach (bool aceHigh in new bool[] { false, true }) {
				int start = RunValue(meld[firstReal], aceHigh) - firstReal;
				if (start < 1 || start + meld.Count - 1 > 14) {
					continue;
				}
				bool inOrder = true;
				for (int i = 0; i < meld.Count && inOrder; i++) {
					inOrder = IsJoker(meld[i]) || RunValue(meld[i], aceHigh) == start + i;
				}
				if (inOrder) {
					return true;
				}
			}
			return false;
		}

		private bool IsSet(List<string> meld)
		{
			if (meld.Count < 3 || meld.Count > 4) {
				return false;
			}
			List<string> reals = meld.FindAll(c => !IsJoker(c));
			CardRank rank = _cardManager.getCard(reals[0]).rank;
			List<CardSuit> suits = new List<CardSuit>();
			foreach (string card in reals) {
				Card.Card c = _cardManager.getCard(card);
				if (c.rank != rank || suits.Contains(c.suit)) {
					return false;
				}
				suits.Add(c.suit);
			}
			return true;
		}

		/// <summary>
		/// Ace 1 (or 14 when high), Two 2 ... King 13.
		/// </summary>
		private int RunValue(string card, bool aceHigh)
		{
			Card.Card c = _cardManager.getCard(card);
			if (c.rank == CardRank.Ace) {
				return aceHigh ? 14 : 1;
			}
			return c.order + 1;
		}

		private int SortValue(string card, bool aceHigh)
		{
			return IsJoker(card) ? 15 : RunValue(card, aceHigh);
		}

		private static bool IsJoker(string card)
		{
			return card[0] == '0';
		}

		#endregion

		#region Responses

		private ISFSObject ActionData(sbyte id, PlayerAction action)
		{
			ISFSObject data = new SFSObject();
			data.PutByte("i", (byte)id);
			data.PutByte("a", (byte)action);
			return data;
		}

		private void Send(GameCommand cmd, ISFSObject data)
		{
			OnResponse(((short)cmd).ToString(), data);
		}

		private static ByteArray ToByteArray(List<sbyte> values)
		{
			byte[] bytes = new byte[values.Count];
			for (int i = 0; i < bytes.Length; i++) {
				bytes[i] = (byte)values[i];
			}
			return new ByteArray(bytes);
		}

		#endregion
	}
}
