/*
 * Holds one seat's Rami hand as a list of card codes, and changes it only through the add, play
 * and discard methods. Dealt, drawn and joker cards are appended. A played meld is copied into
 * CurrentCard before its cards leave the hand. ResetGameData empties both the hand and
 * CurrentCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Obdalio.Utils;

namespace Com.Obdalio.Smartfox.Game.Rami
{
	public class RamiPlayerInfo : BasePlayerInfo
	{
		protected List<string> cards = new List<string>();
		public RamiPlayerInfo()
		{
			drawCard = string.Empty;
			Reset();
			ResetGameData();
		}
			
		public string drawCard {
			get;
			private set;
		}
		/// <summary>
		/// Gets the rami cards of player
		/// </summary>
		/// <value>
		/// The cards.
		/// </value>
		public List<string> Cards
		{
			// Callers get the list through ReadOnly.
			get { return cards.ReadOnly(); }
		}
		/// <summary>
		/// The current cards.
		/// </summary>
		public string[] CurrentCard {
			get;
			private set;
		}
		
		/// <summary>
		/// True once the hand has no cards left.
		/// </summary>
		public bool IsEndRound
		{
			get { return cards.Count == 0; }
		}
		
		/// <summary>
		/// List.Remove drops only the first matching code and does nothing when the code is absent.
		/// </summary>
		private void RemoveCard(string card)
		{
			if (cards.Count > 0) {
				cards.Remove(card);
			}
		}
        
		public void AddCards(string[] newCards)
		{
			if (newCards != null && newCards.Length > 0) {
				cards.AddRange(newCards);
			}
		}
        
		/// <summary>
		/// Remembers the last drawn or taken card for TakeDrawCards and also appends it to the
		/// hand.
		/// </summary>
		public void AddDrawCards(string newCard)
		{
			drawCard = newCard;
			cards.Add(drawCard);
		}
        
		public void AddJokerCard(string newCard)
		{
			cards.Add(newCard);
		}
		
		/// <summary>
		/// Returns null rather than an empty string when nothing has been drawn.
		/// </summary>
		public string TakeDrawCards()
		{
			if (!string.IsNullOrEmpty(drawCard)){
				return drawCard;
			}
			return null;
		}
        
		/// <summary>
		/// A null or empty meld changes nothing, including CurrentCard.
		/// </summary>
		public void Play(string[] cards)
		{
			if (cards == null || cards.Length < 1) {
				return;
			}
			CurrentCard = new string[cards.Length];
			Array.Copy(cards, CurrentCard, cards.Length);
            
			// Each code removes one matching card and codes not held are skipped, so a meld of
			// three cards with one not held shrinks the hand by two.
			for (int i = cards.Length - 1; i >= 0; i--) {
				if (this.cards.Contains(cards[i])) {
					this.cards.Remove(cards[i]);
				}

			}
			
		}
        
		public void Parse(PlayerActionMessage data)
		{
			Play(data.NewMeld);
		}
        
		public void Discard(PlayerActionMessage data)
		{
			RemoveCard(data.Discard);
		}
		
		public override void ResetGameData()
		{
			base.ResetGameData();
			CurrentCard = null;
			cards.Clear();
		}
	}
}
