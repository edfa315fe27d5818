/*
 * Checks the fixed deck layout of CardManager: indexes 0 to 51 run two to ace within each suit,
 * and 52 and 53 are the two jokers. Cards are looked up by index, by rank and suit, and by name.
 * The tests also cover point values and rank orders, and check that a shuffle returns every card
 * without reordering the master deck.
 */
using Com.Obdalio.ServerOffline.Rami.Card;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Rami.Tests
{
    public class CardManagerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own CardManager.
        /// </summary>
        private readonly CardManager _cards = new CardManager();

        [Fact]
        public void DeckRunsTwoToAceBySuitThenJokersAndLooksUpByIndexNameAndRank()
        {
            Assert.Equal("2C", _cards.getCard(0).name);
            // With 13 cards per suit, 34 is 2 × 13 + 8, eight ranks above two in the third suit;
            // the ten is named "1", not "10".
            Assert.Equal("1H", _cards.getCard(34).name);
            Assert.Equal("AD", _cards.getCard(51).name);
            Assert.Equal("0R", _cards.getCard(52).name);
            Assert.Equal("0B", _cards.getCard(53).name);
            // Index 54 is one past the last joker and returns null.
            Assert.Null(_cards.getCard(54));
            Assert.Same(_cards.getCard(8), _cards.getCard(CardRank.Four, CardSuit.Club));
            // An unknown name can end in null or in a KeyNotFoundException, depending on the name.
            Assert.Null(_cards.getCard("10H"));
            Assert.Throws<KeyNotFoundException>(() => _cards.getCard("ZZ"));
        }

        [Fact]
        public void PointsAndOrders()
        {
            Assert.Equal(15, _cards.getCard("AS").value);
            Assert.Equal(15, _cards.getCard("0B").value);
            Assert.Equal(10, _cards.getCard("1D").value);
            Assert.Equal(7, _cards.getCard("7H").value);
            // The Ace has order 0, and order 13 also maps back to the Ace, so it ranks both low
            // and high; the joker is 14.
            Assert.Equal(0, _cards.getOrder(CardRank.Ace));
            Assert.Equal(14, _cards.getOrder(CardRank.Joker));
            Assert.Equal(CardRank.Ace, _cards.getRankByOrder(13));
        }

        [Fact]
        public void RandomCardsAreTheWholeDeckLeavingTheMasterInOrder()
        {
            Card[] shuffled = _cards.getRandomCards();
            Assert.Equal(Enumerable.Range(0, 54), shuffled.Select(c => c.index).OrderBy(i => i));
            // The master deck keeps its order after a shuffle.
            Assert.Equal(10, _cards.getCard(10).index);
        }
    }
}
