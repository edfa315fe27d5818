using System;
using System.Collections.Generic;
using System.Linq;
using Com.Obdalio.ServerOffline.Rami.Card;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.View.InGame.Rami.Card;
using Sfs2X.Entities.Data;
using Servers;
using UnityEngine;
using Xunit;

namespace Rami.Tests
{
	/// <summary>
	/// Online games played by the game server's stand-in (TableGame) on known deals (ServerTable.NextDeck);
	/// the local player's moves go through RamiGameManager, another player's through his session.
	/// </summary>
	public class OnlineGameTests
	{
		private static readonly string Action = BaseGameManager.PREFIX + (short)GameCommand.PlayerAction;

		private static RamiGameManager Game
		{
			get { return RamiGameManager.Instance; }
		}

		[Fact]
		public void TrainingTableWithBotsPlaysRoundsToGameEndAndCreditsThePot()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			GameWorld.Click("Content/RamiGameMenuSelectItem#1/_playNowButton");
			GameWorld.Wait(1f);
			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			ServerAccount account = table.Seats[0].User.Account;
			int chips = account.Chip;
			// Seat by seat in the deck's order: 2C..4S, 4H..6D (52 points), 7C..9S (78), 9H..JD (98); QC first; 0B drawn first.
			table.NextDeck = Deck(string.Empty);
			GameWorld.Click("PlayWithBotButton");

			MyTurn();
			Assert.Equal(S("2C 2S 2H 2D 3C 3S 3H 3D 4C 4S"), Game.South.Cards);
			Assert.Equal("QC", Game.FirstCard);
			GoOut("0B");
			Assert.Equal(S("2C 2S 2H 4S"), Host.Find("TableArea/Meld0").GetComponentsInChildren<RamiCardItem>().Select(c => c.CardName));
			Assert.NotNull(Host.Find("RoundEndPopup"));
			Assert.Equal(new[] { "0\n101", "52\n101", "78\n101", "98\n101" }, Scores());

			// Round 2, the same deal: the bots start, each drawing and throwing the card drawn.
			table.NextDeck = Deck(string.Empty);
			MyTurn();
			Assert.Equal("AD", Host.Find("DiscardTop/CardLabel").GetComponent<UnityEngine.UI.Text>().text);
			GoOut("AH");
			Assert.True(Game.GameEnded);
			Assert.Equal("200", GameWorld.Text("EndGamePopup/ChipChange"));
			Assert.Equal(chips - 50 + 200, account.Chip);
			Assert.Null(table.Game);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PlayerOutFirstAtFourIsOfferedTheBuybackAndBuysBackIn()
		{
			PlayerSession other = PlayNowWithOtherAndBots();
			ServerAccount account = ServerHost.GameServer.Tables.All.Single().Seats[0].User.Account;
			int chips = account.Chip;
			MyTurn();
			Answered(Game.Draw);
			Answered(() => Game.Discard("KD"));
			// The other player goes out at once: 130 points put the local player out.
			other.Send(Action, Request(PlayerAction.Draw));
			ISFSObject all = Request(PlayerAction.Play);
			all.PutUtfString("c", string.Join(",", S("2C 2S 2H 2D 3C 3S 3H 3D 4C 4S KH")));
			other.Send(Action, all);
			GameWorld.Wait(1f);

			Assert.Equal(new[] { "0", "52", "78", "130" }, Enumerable.Range(0, 4).Select(i => GameWorld.Text("BuybackPopup/TotalPoints[" + i + "]")));
			Assert.Equal(new[] { "130\n101", "0\n101", "52\n101", "78\n101" }, Scores());
			GameWorld.Click("BuybackPopup/BuybackButton");
			Assert.Equal(chips - 50, account.Chip);
			Assert.Equal("78\n101", GameWorld.Text("South/ScoreLabel"));
			MyTurn();
			Assert.Contains((sbyte)0, Game.RemainPlayer);
			Assert.Equal(10, Game.South.Cards.Count);
		}

		[Fact]
		public void RoundSummaryAfterAPlayerLeftPairsEachRowWithItsPoints()
		{
			// The other player (seat 1) holds 98 points, the bots 52 and 78; he leaves, his seat stays in the game.
			PlayerSession other = PlayNowWithOtherAndBots("2C 2S 2H 2D 3C 3S 3H 3D 4C 4S 9H 9D 1C 1S 1H 1D JC JS JH JD");
			MyTurn();
			other.Send(TableManager.PREFIX + (short)TableCommand.LeaveTable, new SFSObject());
			GameWorld.Wait(0.5f);
			GoOut("0B");
			Assert.Equal(new[] { "0", "52", "78" }, Enumerable.Range(0, 3).Select(i => GameWorld.Text("RoundEndPopup/PlayerRoundPoints[" + i + "]")));
		}

		[Fact]
		public void RequestOutOfTurnOrOfCardsNotHeldIsRefused()
		{
			PlayerSession other = PlayNowWithOtherAndBots();
			string fail = BaseGameManager.PREFIX + (short)GameCommand.RamiFailAction;
			MyTurn();
			other.Send(Action, Request(PlayerAction.Draw));
			Assert.NotNull(other.Last(fail));
			Assert.True(Game.HasAction(PlayerAction.Draw));

			Answered(Game.Draw);
			Answered(() => Game.TakeActionPlayer(PlayerAction.Play, cards: S("2C 2S 2H")));
			Answered(() => Game.TakeActionPlayer(PlayerAction.Discard, "2C"));
			Assert.Null(Host.Find("TableArea/Meld0"));
			Assert.True(Game.CanPlay() && Game.HasAction(PlayerAction.Discard));
		}

		#region Helpers

		private static string[] S(string cards)
		{
			return cards.Split(' ');
		}

		/// <summary>These cards first, then the rest of the deck in CardManager's order (the stock is drawn from its end).</summary>
		private static List<string> Deck(string first)
		{
			List<string> deck = first.Length == 0 ? new List<string>() : new List<string>(S(first));
			CardManager cards = new CardManager();
			deck.AddRange(Enumerable.Range(0, 54).Select(i => cards.getCard(i).name).Where(name => !deck.Contains(name)));
			return deck;
		}

		private static void MyTurn()
		{
			for (float t = 0; t < 60f && !(Game.CanPlay() && Game.HasAction(PlayerAction.Draw)); t += Host.FrameStep)
			{
				Host.Frame();
			}
			Assert.True(Game.CanPlay() && Game.HasAction(PlayerAction.Draw), Host.DumpScreen());
		}

		/// <summary>Draws that card, lays the deal's hand down (three melds, a lay-off), throws the card.</summary>
		private static void GoOut(string drawn)
		{
			Answered(Game.Draw);
			Assert.Equal(drawn, Game.South.drawCard);
			Answered(() => Game.PlayCards(S("2C 2S 2H")));
			Answered(() => Game.PlayCards(S("2D 3C 3S")));
			Answered(() => Game.PlayCards(S("3H 3D 4C")));
			Answered(() => Game.PlayCards(S("4S"), 0));
			Answered(() => Game.Discard(drawn));
		}

		/// <summary>A request of the local player, then the frame that brings the server's answer.</summary>
		private static void Answered(Action request)
		{
			request();
			Host.Frame();
		}

		private static string[] Scores()
		{
			return new[] { "South", "West", "North", "East" }.Select(seat => GameWorld.Text(seat + "/ScoreLabel")).ToArray();
		}

		private static ISFSObject Request(PlayerAction action)
		{
			ISFSObject request = new SFSObject();
			request.PutByte("a", (byte)action);
			return request;
		}

		/// <summary>
		/// Play now at 100 with another player, bots in the other seats, on a deal where the local
		/// player holds 130 points (KD drawn), the other 2C..4S (KH drawn); or that deal's first cards.
		/// </summary>
		private static PlayerSession PlayNowWithOtherAndBots(string first = "AC AS AH AD 0R 0B 1C 1S 1H 1D")
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			GameWorld.Click("Content/RamiGameMenuSelectItem#2/_playNowButton");
			GameWorld.Wait(1f);
			ServerHost.GameServer.Tables.All.Single().NextDeck = Deck(first);
			PlayerSession other = ServerHost.OpenSession();
			ISFSObject playNow = new SFSObject();
			playNow.PutByte("v", (byte)4);
			playNow.PutInt("b", 100);
			other.Send(TableManager.PREFIX + (short)TableCommand.PlayNow, playNow);
			GameWorld.Wait(8f);
			GameWorld.Click("PlayWithBotButton");
			return other;
		}

		#endregion
	}
}
