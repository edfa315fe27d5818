/*
 * Keeps its own copy of the melds and the discard pile, built up from the game manager's round,
 * take, play and discard events. After each of these events it redraws the hand, the melds and the
 * discard top as new card objects. The hand is never stored here: every redraw reads South's cards
 * from the game manager and sorts them by TypeSort. Clicks only build a selection and send it
 * through PlayCards; the melds and the pile change only when the server's events come back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.InGame.Rami.Card;

namespace Com.Obdalio.View.InGame.Rami
{
	/// <summary>
	/// The cards of the table as card items: the local player's hand (South's cards, objects named
	/// by card code), the top of the discard pile and the melds ("Meld0", "Meld1"... under the
	/// table area, their cards "Meld0_AC"...). A click on a hand card selects or unselects it; a
	/// click on the table area plays the selected cards as a new meld, a click on a meld (or one of
	/// its cards) lays them off on it.
	/// </summary>
	public class RamiCardManager : BaseView
	{
		public static RamiCardManager Instance;

		/// <summary>
		/// A card code's first character is looked up in RANK_ORDER and its second in SUIT_ORDER,
		/// and the position found is the sort key; a character missing from the string gets -1 and
		/// sorts before all the others.
		/// </summary>
		private const string RANK_ORDER = "234567891JQKA0";
		private const string SUIT_ORDER = "CSHDRB";

		public Transform HandArea;
		public RamiCardItem DiscardTop;
		public EnhancedButton TableArea;

		/// <summary>
		/// Raised with the new TypeSort.
		/// </summary>
		public event Action<sbyte> ChangeSortHandler;

		private readonly List<RamiCardItem> _handItems = new List<RamiCardItem>();
		private readonly List<GameObject> _meldObjects = new List<GameObject>();
		/// <summary>
		/// The card codes of each meld in table order; a meld's index here is the position sent
		/// with a lay-off.
		/// </summary>
		private readonly List<List<string>> _melds = new List<List<string>>();
		/// <summary>
		/// The top of the pile is the last element.
		/// </summary>
		private readonly List<string> _discardPile = new List<string>();

		/// <summary>
		/// -1: by suit, then number; 1: by number, then suit.
		/// </summary>
		public sbyte TypeSort {
			get;
			private set;
		}

		public List<RamiCardItem> SelectedCards {
			get;
			private set;
		}

		/// <summary>
		/// SelectedCards is created here, before Start subscribes to any event, so no handler meets
		/// a null selection.
		/// </summary>
		private void Awake()
		{
			Instance = this;
			TypeSort = -1;
			SelectedCards = new List<RamiCardItem>();
		}

		private void Start()
		{
			Init();
			AddEvent();
			ShowDiscardTop();
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.GameManager.RoundStartHandler += OnRoundStartHandler;
			GlobalManager.GameManager.DrawHandler += OnDrawHandler;
			GlobalManager.GameManager.TakeHandler += OnTakeHandler;
			GlobalManager.GameManager.PlayerActionHandler += OnPlayHandler;
			GlobalManager.GameManager.DiscardHandler += OnDiscardHandler;
			GlobalManager.GameManager.ActionFailHandler += OnActionFailHandler;
			TableArea.ClickHandler += OnTableAreaClickHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.GameManager.RoundStartHandler -= OnRoundStartHandler;
			GlobalManager.GameManager.DrawHandler -= OnDrawHandler;
			GlobalManager.GameManager.TakeHandler -= OnTakeHandler;
			GlobalManager.GameManager.PlayerActionHandler -= OnPlayHandler;
			GlobalManager.GameManager.DiscardHandler -= OnDiscardHandler;
			GlobalManager.GameManager.ActionFailHandler -= OnActionFailHandler;
			TableArea.ClickHandler -= OnTableAreaClickHandler;
		}

		#region Sorting

		public void SortCards()
		{
			// Negating switches between the two orders: -1 becomes 1, and the next call brings
			// back -1.
			TypeSort = (sbyte)-TypeSort;
			RefreshHand();
			if (ChangeSortHandler != null) {
				ChangeSortHandler(TypeSort);
			}
		}

		/// <summary>
		/// Example: "AC" against "2S". In number order (1), rank 12 against 0 gives 1, so AC sorts
		/// after 2S. In suit order (-1), suit 0 against 1 gives -1, so AC sorts first. Each code
		/// needs at least two characters.
		/// </summary>
		private int CompareCards(string a, string b)
		{
			int rank = RANK_ORDER.IndexOf(a[0]).CompareTo(RANK_ORDER.IndexOf(b[0]));
			int suit = SUIT_ORDER.IndexOf(a[1]).CompareTo(SUIT_ORDER.IndexOf(b[1]));
			if (TypeSort == 1) {
				return rank != 0 ? rank : suit;
			}
			// In suit order a joker goes after every other card, whatever its second character. In
			// number order '0' is already last in RANK_ORDER.
			bool jokerA = a[0] == '0';
			bool jokerB = b[0] == '0';
			if (jokerA != jokerB) {
				return jokerA ? 1 : -1;
			}
			return suit != 0 ? suit : rank;
		}

		#endregion

		#region Game events

		private void OnRoundStartHandler(object sender, RamiGameManager.DealCardsEventArgs e)
		{
			_melds.Clear();
			RefreshMelds();
			_discardPile.Clear();
			if (!string.IsNullOrEmpty(e.Message.FirstCard)) {
				_discardPile.Add(e.Message.FirstCard);
			}
			ShowDiscardTop();
			// The selection is dropped before the redraw, so no card from the last round comes
			// back highlighted.
			SelectedCards.Clear();
			RefreshHand();
		}

		private void OnDrawHandler(object sender, RamiGameManager.DrawEventArgs e)
		{
			RefreshHand();
		}

		private void OnTakeHandler(object sender, RamiGameManager.PlayEventArgs e)
		{
			// Only the local top is removed. With an empty pile nothing is removed, and the top
			// then shows no card.
			if (_discardPile.Count > 0) {
				_discardPile.RemoveAt(_discardPile.Count - 1);
			}
			ShowDiscardTop();
			RefreshHand();
		}

		/// <summary>
		/// A new meld goes last; a lay-off goes in at its place, or takes the place of the joker
		/// given back.
		/// </summary>
		private void OnPlayHandler(object sender, RamiGameManager.PlayEventArgs e)
		{
			PlayerActionMessage message = e.Message;
			// A negative GroupPosition means a new meld. A position at or past the meld count
			// changes no meld, but the melds and the hand are still redrawn.
			if (message.GroupPosition < 0) {
				_melds.Add(new List<string>(message.NewMeld));
			} else if (message.GroupPosition < _melds.Count) {
				List<string> meld = _melds[message.GroupPosition];
				if (!string.IsNullOrEmpty(message.JokerTakeBack)) {
					// A joker given back is swapped in place: the meld keeps its length, and the
					// card at LayoffPosition becomes the first card played.
					meld[message.LayoffPosition] = message.NewMeld[0];
				} else {
					// With a 3-card meld, position 5 inserts at 3 (the end) and position -1
					// inserts at 0.
					meld.InsertRange(Mathf.Clamp(message.LayoffPosition, 0, meld.Count), message.NewMeld);
				}
			}
			RefreshMelds();
			RefreshHand();
		}

		private void OnDiscardHandler(object sender, RamiGameManager.PlayEventArgs e)
		{
			_discardPile.Add(e.Message.Discard);
			ShowDiscardTop();
			RefreshHand();
		}

		private void OnActionFailHandler(object sender, EventArgs e)
		{
			for (int i = 0; i < SelectedCards.Count; i++) {
				SelectedCards[i].SetHighlightColor(false);
			}
			SelectedCards.Clear();
		}

		#endregion

		#region Clicks

		private void OnHandCardClickHandler(object sender, EventArgs e)
		{
			RamiCardItem item = (RamiCardItem)sender;
			if (SelectedCards.Contains(item)) {
				SelectedCards.Remove(item);
				item.SetHighlightColor(false);
			} else {
				SelectedCards.Add(item);
				item.SetHighlightColor(true);
			}
		}

		private void OnTableAreaClickHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			// No position is sent, so the cards go as a new meld. The selection is not cleared
			// here: a refused action clears it, and a redraw keeps only the codes still held.
			if (SelectedCards.Count > 0) {
				GlobalManager.GameManager.PlayCards(SelectedNames());
			}
		}

		private void PlayOnMeld(int index)
		{
			if (SelectedCards.Count > 0) {
				GlobalManager.GameManager.PlayCards(SelectedNames(), (sbyte)index);
			}
		}

		private string[] SelectedNames()
		{
			string[] names = new string[SelectedCards.Count];
			for (int i = 0; i < names.Length; i++) {
				names[i] = SelectedCards[i].CardName;
			}
			return names;
		}

		#endregion

		#region Views

		/// <summary>
		/// Rebuilds the hand from South's cards in the sort order; selected cards still held stay
		/// selected.
		/// </summary>
		private void RefreshHand()
		{
			// The selection is kept by card code, because every card object is destroyed. Each
			// copy of a code that is still held comes back selected.
			List<string> selected = new List<string>(SelectedNames());
			SelectedCards.Clear();
			for (int i = 0; i < _handItems.Count; i++) {
				Destroy(_handItems[i].gameObject);
			}
			_handItems.Clear();

			List<string> cards = new List<string>(GlobalManager.GameManager.South.Cards);
			cards.Sort(CompareCards);
			for (int i = 0; i < cards.Count; i++) {
				RamiCardItem item = CreateCard(cards[i], cards[i], HandArea);
				item.ClickHandler += OnHandCardClickHandler;
				_handItems.Add(item);
				if (selected.Contains(cards[i])) {
					SelectedCards.Add(item);
					item.SetHighlightColor(true);
				}
			}
		}

		private void RefreshMelds()
		{
			for (int i = 0; i < _meldObjects.Count; i++) {
				Destroy(_meldObjects[i]);
			}
			_meldObjects.Clear();

			for (int i = 0; i < _melds.Count; i++) {
				// The loop variable is copied so that each lambda keeps its own meld index;
				// capturing i itself would give every handler the final count.
				int index = i;
				GameObject meldObject = new GameObject("Meld" + i);
				meldObject.transform.SetParent(TableArea.transform, false);
				EnhancedButton button = meldObject.AddComponent<EnhancedButton>();
				// Both the meld object and each of its cards send the lay-off, so a click anywhere
				// on a meld plays on it.
				button.ClickHandler += (sender, e) => PlayOnMeld(index);
				foreach (string card in _melds[i]) {
					RamiCardItem item = CreateCard(card, "Meld" + i + "_" + card, meldObject.transform);
					item.ClickHandler += (sender, e) => PlayOnMeld(index);
				}
				_meldObjects.Add(meldObject);
			}
		}

		private void ShowDiscardTop()
		{
			DiscardTop.SetCard(_discardPile.Count > 0 ? _discardPile[_discardPile.Count - 1] : null);
		}

		private RamiCardItem CreateCard(string card, string objectName, Transform parent)
		{
			GameObject cardObject = new GameObject(objectName);
			cardObject.transform.SetParent(parent, false);
			RamiCardItem item = cardObject.AddComponent<RamiCardItem>();
			item.SetCard(card);
			return item;
		}

		#endregion
	}
}
