using System;
using System.Collections.Generic;
using System.Linq;
using Com.Obdalio;
using Com.Obdalio.ServerOffline.Rami;
using Com.Obdalio.ServerOffline.Rami.Card;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.InGame.Rami;
using Com.Obdalio.View.InGame.Rami.Card;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rami.Tests
{
	/// <summary>
	/// Offline Rami against the NPCs of the scene's RamiServerOffline, on known deals (its NextDeck);
	/// the local player's moves go through RamiGameManager (or the table's clicks).
	/// </summary>
	public class OfflineGameTests
	{
		// NPC hands that meld with nothing the local player plays or throws in these deals.
		private const string DullA = "4S 4H 5C 5D 6S 6H 8S 8C 9H 9D";
		private const string DullB = "2S 2D 3C 3D 4S 4C 5S 5D 6C 6D";

		private readonly List<KeyValuePair<GameCommand, ISFSObject>> _sent = new List<KeyValuePair<GameCommand, ISFSObject>>();
		private RamiServerOffline _server;

		private static RamiGameManager Game
		{
			get { return RamiGameManager.Instance; }
		}

		#region Helpers

		private static string[] S(string cards)
		{
			return cards.Split(' ');
		}

		/// <summary>The hands seat by seat, the first discard, the unused cards, then the stock's draws in turn.</summary>
		private static List<string> Deck(string hands, string first, string draws)
		{
			List<string> deck = new List<string>(S(hands));
			deck.Add(first);
			List<string> drawn = new List<string>(S(draws));
			CardManager cards = new CardManager();
			for (int i = 0; i < 54; i++)
			{
				string name = cards.getCard(i).name;
				if (!deck.Contains(name) && !drawn.Contains(name))
				{
					deck.Add(name);
				}
			}
			drawn.Reverse();
			deck.AddRange(drawn);
			return deck;
		}

		/// <summary>No connection, JoinOfflineMode, the in-game scene with the deal given, until the first turn.</summary>
		private void Join(RamiGameVariant variant, List<string> deck)
		{
			GameWorld.Start(false);
			GlobalManager.TableManager.JoinOfflineMode(variant);
			Until(() => Host.Find("RamiServerOffline") != null);
			_server = Host.Find("RamiServerOffline").GetComponent<RamiServerOffline>();
			_server.NextDeck = deck;
			_server.ResponseHandler += (cmd, data) => _sent.Add(new KeyValuePair<GameCommand, ISFSObject>((GameCommand)short.Parse(cmd), data));
			Until(() => Count(GameCommand.PlayerActive) > 0);
		}

		private static void Until(Func<bool> done, float seconds = 30f)
		{
			for (float t = 0; t < seconds && !done(); t += Host.FrameStep)
			{
				Host.Frame();
			}
			Assert.True(done(), "still waiting:\n" + Host.DumpScreen());
		}

		/// <summary>The NPCs play until the local player may draw.</summary>
		private static void MyTurn()
		{
			Until(() => Game.CanPlay() && Game.HasAction(PlayerAction.Draw));
		}

		private int Count(GameCommand cmd)
		{
			return _sent.Count(s => s.Key == cmd);
		}

		private ISFSObject Last(GameCommand cmd)
		{
			return _sent.Last(s => s.Key == cmd).Value;
		}

		/// <summary>The PlayerAction messages of one player, of one action.</summary>
		private List<ISFSObject> Actions(int player, PlayerAction action)
		{
			return _sent.Where(s => s.Key == GameCommand.PlayerAction && s.Value.GetByte("i") == player && s.Value.GetByte("a") == (byte)action)
				.Select(s => s.Value).ToList();
		}

		private string LastPlay()
		{
			return Last(GameCommand.PlayerAction).GetUtfString("c");
		}

		/// <summary>The cards shown under a path (a meld, the hand), once the frame has dropped the old views.</summary>
		private static string[] CardsAt(string path)
		{
			Host.Frame();
			return Host.Find(path).GetComponentsInChildren<RamiCardItem>().Select(c => c.CardName).ToArray();
		}

		private static string Label(string path)
		{
			return Host.Find(path + "/CardLabel").GetComponent<Text>().text;
		}

		private static void AssertRoundEnd(sbyte rami, short[] points, short[] totals, sbyte[] ended, RoundEndMessage end)
		{
			Assert.Equal(rami, end.WinnerId);
			Assert.Equal(points, end.Points);
			Assert.Equal(totals, end.TotalPoints);
			Assert.Equal(ended, end.EndedPlayerID);
		}

		#endregion

		[Fact]
		public void FourPlayerGameRunsFromJoinOfflineModeToGameEnd()
		{
			// Round 1: seat 1 ends at 102 points, seat 3 at exactly 50 (the end-game point), seat 2 at 40.
			const string mine = "7C 7S 7H 4D 5D 6D JS QS KS 9H";
			Join(RamiGameVariant.FourPlayer, Deck(mine + " AC AD KC KH QD QH 1S 1H 9C 8D 2S 2H 3C 3D 4S 4H 5C 5D 6S 6H 2C 2D 3S 3H 4C 5S 5H 9S 8S 9D",
				"JD", "AS JC KD QC 8C"));
			Assert.True(Game.IsOffline);
			Assert.True(Game.IsPlayedGame);
			Assert.Equal(RamiServerOffline.WAITING_TIME, Game.WaitingTime);
			Assert.Equal(S(mine), Game.South.Cards);
			Assert.Equal("JD", Game.FirstCard);
			Assert.Equal("JD", Label("DiscardTop"));
			Assert.Equal(new sbyte[] { 0, 1, 2, 3 }, Game.RemainPlayer);
			Assert.True(Game.IsActivePlayerSouth && Game.CanPlay());
			Assert.Equal(new[] { PlayerAction.Draw, PlayerAction.Take }, Game.AbleActions.Select(a => (PlayerAction)a));

			Game.Draw();
			Assert.Equal("AS", Game.South.drawCard);
			Assert.Equal(11, Game.South.Cards.Count);
			Assert.Equal(new[] { PlayerAction.Play, PlayerAction.Discard }, Game.AbleActions.Select(a => (PlayerAction)a));
			Game.PlayCards(S("7C 7S 7H"));
			Assert.DoesNotContain("7S", Game.South.Cards);
			Assert.Equal(S("7C 7S 7H"), CardsAt("TableArea/Meld0"));
			Game.Discard("9H");
			Assert.False(Game.CanPlay());
			Assert.Equal(1, Game.ActivePlayerId);

			MyTurn();
			// Each NPC drew a card it alone sees, found no meld and threw its highest card.
			for (int npc = 1; npc <= 3; npc++)
			{
				Assert.False(Actions(npc, PlayerAction.Draw).Single().ContainsKey("c"));
			}
			Assert.Equal(new[] { "AC", "KD", "QC" }, Enumerable.Range(1, 3).Select(n => Actions(n, PlayerAction.Discard).Single().GetUtfString("c")));
			Assert.Equal("QC", Label("DiscardTop"));

			Game.Draw();
			Game.PlayCards(S("4D 5D 6D"));
			Game.PlayCards(S("JS QS KS"));
			Game.PlayCards(S("AS"), 2);
			Assert.Equal(S("JS QS KS AS"), CardsAt("TableArea/Meld2"));
			Game.Discard("8C");

			// Out in a second turn: no rami, the hands count as they are; seats 1 and 3 are out.
			Assert.Equal(0, Count(GameCommand.RamiWinRami));
			AssertRoundEnd(-1, new short[] { 0, 102, 40, 50 }, new short[] { 0, 102, 40, 50 }, new sbyte[] { 1, 3 }, new RoundEndMessage(Last(GameCommand.RoundEnd)));
			Assert.NotNull(Host.Find("RoundEndPopup"));

			// Round 2 after the pause: only seats 0 and 2 are dealt, seat 2 (next in play after 0) starts.
			const string mine2 = "AC 2C 3C 8S 8H 8D 1S JS QS 9S";
			_server.NextDeck = Deck(mine2 + " 4C 4S 5H 5D 6C 6S 7H 7D 9C 9H", "QD", "KS");
			GameWorld.Wait(RamiServerOffline.WAITING_TIME / 1000f - 1f);
			Assert.Equal(1, Count(GameCommand.RoundStart));
			Until(() => Count(GameCommand.RoundStart) == 2);
			Assert.Null(Host.Find("RoundEndPopup"));
			Assert.Equal(new sbyte[] { 0, 2 }, Game.RemainPlayer);
			Assert.Equal(2, Game.StartRoundPosition);
			Assert.Equal(S(mine2), Game.South.Cards);
			Assert.Null(Host.Find("TableArea/Meld0"));

			MyTurn();
			Assert.Equal("KS", Label("DiscardTop"));
			Game.TakeCard();
			Assert.Contains("KS", Game.South.Cards);
			Assert.Equal("QD", Label("DiscardTop"));
			Game.PlayCards(S("1S JS QS KS"));
			Game.PlayCards(S("AC 2C 3C"));
			Game.PlayCards(S("8S 8H 8D"));
			Game.Discard("9S");

			// Out in one turn with no meld before: a rami, seat 2's 62 points count double.
			Assert.Equal(1, Count(GameCommand.RamiWinRami));
			Host.Frame();
			Assert.Contains("\"RAMI !\"", GameWorld.Screen);
			AssertRoundEnd(0, new short[] { 0, 0, 124, 0 }, new short[] { 0, 102, 164, 50 }, new sbyte[] { 2 }, new RoundEndMessage(Last(GameCommand.RoundEnd)));
			RamiGameEndMessage end = new RamiGameEndMessage(Last(GameCommand.GameEnd));
			Assert.Equal(new sbyte[] { 0 }, end.Winners);
			Assert.True(Game.GameEnded);
			Assert.False(Game.CanPlay());
			Assert.NotNull(Host.Find("EndGamePopup"));
			Assert.Null(Host.Find("RoundEndPopup"));

			// The end-game popup's leave button: back to Intro, the offline table left cleanly.
			GameWorld.Click("LeaveButton");
			GameWorld.Wait(1f);
			Assert.Null(Host.Find("RamiGame"));
			Assert.NotNull(Host.Find("Intro"));
			Assert.False(Game.IsOffline);
			Assert.Empty(Host.Errors);
		}

		[Theory]
		[InlineData(RamiGameVariant.TwoPlayer, 1, -1, 0, -1)]
		[InlineData(RamiGameVariant.ThreePlayer, 1, -1, 2, 0)]
		[InlineData(RamiGameVariant.FourPlayer, 2, 3, 0, 1)]
		public void ResetSeatsTheIdsAroundSouthByVariant(RamiGameVariant variant, sbyte south, sbyte west, sbyte north, sbyte east)
		{
			Join(variant, null);
			// Offline the local player is id 0 and each NPC id of the variant has its seat and name.
			Assert.Equal(0, Game.South.PlayerId);
			Assert.Equal("Invité", Game.South.UserInfoData.Name);
			Assert.Equal((int)variant, Game.CurrentNumberPlayer);
			Assert.Equal(Enumerable.Range(0, (int)variant).Select(i => (sbyte)i), Game.RemainPlayer);
			Assert.Equal(new[] { "Marie", "Paul", "Julie" }.Take((int)variant - 1), Enumerable.Range(1, (int)variant - 1).Select(i => Game.SearchById(i).UserInfoData.Name));
			Assert.True(Game.SearchById(1).IsNPC);

			Game.Reset(south, true);

			Assert.Equal(new[] { south, west, north, east }, Game.Players.Select(p => p.PlayerId));
			Assert.Equal(1, Game.CurrentNumberPlayer);
			Assert.Equal("Invité", Game.MyPlayer.UserInfoData.Name);
		}

		[Fact]
		public void NewMeldsAreSetsAndRunsWithOneJokerElseRefused()
		{
			Join(RamiGameVariant.TwoPlayer, Deck("7C 7S 7H AC 2C 3C QD AD 0R 2D " + DullA, "1C", "KD JH"));
			// Before drawing the manager sends no play.
			Game.PlayCards(S("7C 7S 7H"));
			Assert.Equal(0, Count(GameCommand.PlayerAction) + Count(GameCommand.RamiFailAction));
			Game.Draw();

			// No wrap round the Ace: refused, and the table drops the selection.
			foreach (string card in S("KD AD 2D"))
			{
				Host.Click(card);
			}
			Assert.Equal(3, RamiCardManager.Instance.SelectedCards.Count);
			Host.Click("TableArea");
			Assert.Equal(1, Count(GameCommand.RamiFailAction));
			Assert.Empty(RamiCardManager.Instance.SelectedCards);

			// Cards not held: the manager keeps them back, the server refuses them.
			Game.PlayCards(S("4S 5S 6S"));
			Assert.Equal(1, Count(GameCommand.RamiFailAction));
			Game.TakeActionPlayer(PlayerAction.Play, cards: S("4S 5S 6S"));
			Assert.Equal(2, Count(GameCommand.RamiFailAction));
			Assert.Equal(11, Game.South.Cards.Count);

			Game.PlayCards(S("7C 7S 7H"));
			Assert.Equal("7C,7S,7H", LastPlay());
			Game.PlayCards(S("3C AC 2C"));
			Assert.Equal("AC,2C,3C", LastPlay());
			Game.PlayCards(S("AD QD 0R"));
			Assert.Equal("QD,0R,AD", LastPlay());
			Assert.Equal(S("QD 0R AD"), CardsAt("TableArea/Meld2"));
			Assert.Equal(S("2D KD"), Game.South.Cards);
			Game.Discard("2D");

			// Out of turn: refused while the NPC plays, and nothing changes.
			Game.TakeActionPlayer(PlayerAction.Play, cards: S("KD"), groupPosition: 2);
			Game.TakeActionPlayer(PlayerAction.Draw);
			Assert.Equal(4, Count(GameCommand.RamiFailAction));
			MyTurn();
			Assert.Empty(Actions(1, PlayerAction.Play));
			Assert.Equal(S("KD"), Game.South.Cards);
			Assert.Equal(S("QD 0R AD"), CardsAt("TableArea/Meld2"));
		}

		[Fact]
		public void LayOffsGoAtEitherEndAndTheRealCardTakesTheJokerBack()
		{
			Join(RamiGameVariant.TwoPlayer, Deck("JH QH KH AH 1H 9C 9S 0R 0B 9H " + DullB, "KC", "JC"));
			Game.Draw();
			Game.PlayCards(S("JH QH KH"));
			Game.PlayCards(S("AH"), 0);
			Assert.Equal(3, Last(GameCommand.PlayerAction).GetByte("p"));
			Game.PlayCards(S("1H"), 0);
			Assert.Equal(0, Last(GameCommand.PlayerAction).GetByte("p"));
			Assert.Equal(S("1H JH QH KH AH"), CardsAt("TableArea/Meld0"));

			Game.PlayCards(S("9C 9S 0R"));
			Assert.Equal("9C,9S,0R", LastPlay());
			// A second joker neither joins a meld holding one nor makes a new meld with another.
			Game.PlayCards(S("0B"), 1);
			Assert.Equal(1, Count(GameCommand.RamiFailAction));
			Game.PlayCards(S("9H"), 1);
			Assert.Equal("0R", Last(GameCommand.PlayerAction).GetUtfString("j"));
			Assert.Equal(S("9C 9S 9H"), CardsAt("TableArea/Meld1"));
			Assert.Equal(S("0B JC 0R"), Game.South.Cards);
			Game.PlayCards(S("0R 0B JC"));
			Assert.Equal(2, Count(GameCommand.RamiFailAction));

			// Nothing comes after the high Ace: the joker goes before the ten.
			Game.PlayCards(S("0B"), 0);
			Assert.Equal(0, Last(GameCommand.PlayerAction).GetByte("p"));
			Assert.Equal(S("0B 1H JH QH KH AH"), CardsAt("TableArea/Meld0"));
			Game.Discard("JC");
			Assert.Equal(S("0R"), Game.South.Cards);
			Assert.Equal(1, Game.ActivePlayerId);
		}
	}
}
