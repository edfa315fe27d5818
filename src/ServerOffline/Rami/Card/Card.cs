/*
 * Builds the offline rummy deck of 54 cards, two jokers included, and lets callers look cards up
 * by position, by rank and suit, or by a two-character name, and get shuffled copies.
 * CardManager's constructor creates each Card once, giving it a fixed index, a point value from
 * getPoint and an order from the static ranks list, then indexes all cards by name in a
 * dictionary. Card names come from the static GetName helpers, so those codes must stay unique and
 * two characters long for name lookup to work. getRandomCards shuffles a copy, leaving the master
 * array in constructor order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Com.Obdalio.ServerOffline.Rami.Card
{
    /// <summary>
    /// Plain data holder; name is computed once from rank and suit in the constructor and is not
    /// updated if those public fields change later.
    /// </summary>
    public class Card
    {
        public CardRank rank;
        public CardSuit suit;
        /// <summary>
        /// index is the card's slot in CardManager's master array, value its points and order its
        /// position in the ranks list.
        /// </summary>
        public int index;
        public int value;
        public string name;
        public int order;
        public Card(CardRank rank, CardSuit suit
            , int index, int value, int order)
        {
            this.rank = rank;
            this.suit = suit;
            this.index = index;
            this.value = value;
            // Rank code then suit code, e.g. Seven of Hearts gives 7H and Ten of Spades gives 1S.
            this.name = CardManager.GetName(rank) + CardManager.GetName(suit);
            this.order = order;
        }

        public string getName()
        {
            return name;
        }
    }

    public class CardManager
    {
        /// <summary>
        /// Must match the deck built in the constructor: 13 ranks times 4 suits plus 2 jokers.
        /// </summary>
        private static int NUMBER_OF_CARDS = 54;
        /// <summary>
        /// The constructor loop skips Joker, so this sequence sets deck order from Two up to Ace,
        /// with jokers appended afterwards.
        /// </summary>
        public static CardRank[] ValueRanks = new CardRank[]
    {
                CardRank.Joker,
        CardRank.Two,
        CardRank.Three,
        CardRank.Four,
        CardRank.Five,
        CardRank.Six,
        CardRank.Seven, 
        CardRank.Eight, 
        CardRank.Nine, 
        CardRank.Ten,
        CardRank.Jack, 
        CardRank.Queen, 
        CardRank.King,
        CardRank.Ace
    };

        protected Card[] cards;
        /// <summary>
        /// Keyed by the two-character card name; filled in the constructor and read by
        /// getCard(string).
        /// </summary>
        Dictionary<string, Card> cardDictionary = new Dictionary<string, Card>();

        public CardManager()
        {
            cards = new Card[NUMBER_OF_CARDS];

            // Each rank takes four consecutive indices in Club, Spade, Heart, Diamond order, so
            // index = 4 × (rank position − 1) + suit offset; e.g. Three of Hearts is 4 × 1 + 2 = 6
            // and Ace of Diamonds is 4 × 12 + 3 = 51.
            int index = 0;
            foreach (var rank in ValueRanks)
            {
                if (rank != CardRank.Joker)
                {
                    cards[index] = new Card(rank, CardSuit.Club, index, getPoint(rank), getOrder(rank));
                    index++;
                    cards[index] = new Card(rank, CardSuit.Spade, index, getPoint(rank), getOrder(rank));
                    index++;
                    cards[index] = new Card(rank, CardSuit.Heart, index, getPoint(rank), getOrder(rank));
                    index++;
                    cards[index] = new Card(rank, CardSuit.Diamond, index, getPoint(rank), getOrder(rank));
                    index++;
                } 
            }

            // Jokers fill the last two slots, red at 52 and black at 53, both with joker points
            // and order.
            cards[index] = new Card(CardRank.Joker, CardSuit.Red, index, getPoint(CardRank.Joker), getOrder(CardRank.Joker));
            index++;
            cards[index] = new Card(CardRank.Joker, CardSuit.Black, index, getPoint(CardRank.Joker), getOrder(CardRank.Joker));

            foreach (var card in cards)
            {
                // Dictionary.Add throws on a duplicate key, so every card name built above must be
                // distinct.
                cardDictionary.Add(card.name, card);
            }
        }

        public static string GetName(CardRank rank)
        {
            switch (rank)
            {
                case CardRank.Ace:
                    return "A";
                case CardRank.Two:
                    return "2";
                case CardRank.Three:
                    return "3";
                case CardRank.Four:
                    return "4";
                case CardRank.Five:
                    return "5";
                case CardRank.Six:
                    return "6";
                case CardRank.Seven:
                    return "7";
                case CardRank.Eight:
                    return "8";
                case CardRank.Nine:
                    return "9";
                case CardRank.Ten:
                    // Ten maps to one character so every name stays two characters long, as
                    // getCard(string) requires.
                    return "1";
                case CardRank.Jack:
                    return "J";
                case CardRank.Queen:
                    return "Q";
                case CardRank.King:
                    return "K";
                case CardRank.Joker:
                    return "0";
            }
            return string.Empty;
        }

        public static string GetName(CardSuit suit)
        {
            switch (suit)
            {
                case CardSuit.Black:
                    return "B";
                case CardSuit.Club:
                    return "C";
                case CardSuit.Diamond:
                    return "D";
                case CardSuit.Heart:
                    return "H";
                case CardSuit.Red:
                    return "R";
                case CardSuit.Spade:
                    return "S";
            }
            return string.Empty;
        }

        public Card getCard(int index)
        {
            // Out-of-range indices return null rather than throwing; valid indices run from 0 to
            // 53.
            if (index >= 0 && index < cards.Length)
            {
                return cards[index];
            }
            return null;
        }

        public Card getCard(CardRank rank, CardSuit suit)
        {
            return getCard(GetName(rank) + GetName(suit));
        }

        public Card getCard(string name)
        {
            // Names of any other length return null; a two-character name not in the deck makes
            // the dictionary indexer throw KeyNotFoundException.
            if (name.Length != 2)
            {
                return null;
            }
            return cardDictionary[name];
        }

        public int getOrder(CardRank rank)
        {
            // IndexOf returns the first match, so Ace gets order 0, Two 1, King 12 and Joker 14.
            return ranks.IndexOf(rank);
        }

        public CardRank getRankByOrder(int order)
        {
            // Orders 0 and 13 both return Ace; values outside 0 to 14 make the list indexer throw
            // ArgumentOutOfRangeException.
            return ranks[order];
        }

        /// <summary>
        /// Ace appears at both ends of this list, at positions 0 and 13, and Joker last at 14.
        /// </summary>
        private static List<CardRank> ranks = new List<CardRank>()
    {
        CardRank.Ace, 
        CardRank.Two, 
        CardRank.Three, 
        CardRank.Four,
        CardRank.Five, 
        CardRank.Six, 
        CardRank.Seven,
        CardRank.Eight, 
        CardRank.Nine, 
        CardRank.Ten,
        CardRank.Jack, 
        CardRank.Queen, 
        CardRank.King, 
        CardRank.Ace,
        CardRank.Joker
    };

        protected int getPoint(CardRank rank)
        {
            switch (rank)
            {
                case CardRank.Ace:
                case CardRank.Joker:
                    return 15;
                case CardRank.Ten:
                case CardRank.Jack:
                case CardRank.Queen:
                case CardRank.King:
                    return 10;
                default:
                    // Two to Nine score their face value by parsing the rank code, e.g. Seven
                    // gives 7; Ten is handled above, since its code 1 would parse to 1.
                    return Int32.Parse(GetName(rank));
            }
        }

        public Card[] getRandomCards()
        {
            // Copies the master array so shuffling never reorders it; the Card objects themselves
            // are shared between both arrays, not cloned.
            Card[] newcards = new Card[cards.Length];
            Array.Copy(cards, newcards, NUMBER_OF_CARDS);
            Shuffle<Card>(newcards);
            return newcards;
        }

        /// <summary>
        /// Swaps each position with a random index from itself to the end, in place, so the caller's
        /// array is changed.
        /// </summary>
        public static void Shuffle<T>(T[] array)
        {
            System.Random r = new System.Random();
            for (int i = 0; i < array.Length; i++)
            {
                T oldObject = array[i];
                // Next's upper bound is exclusive, so randomIndex runs from i to the last index
                // and position i may keep its own element.
                int randomIndex = r.Next(i, array.Length);
                array[i] = array[randomIndex];
                array[randomIndex] = oldObject;
            }
        }
    }
}
