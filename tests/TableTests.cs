/*
 * Drives the menu, lobby and waiting flows through the client's screen and checks the in-process
 * game server's tables, mostly with Tables.All.Single(), which also asserts that exactly one table
 * exists. Press picks a menu item by its chip text and clicks one of its buttons. Extra
 * PlayerSession objects send create or play-now requests built by NewTable, which fills the lobby
 * or joins the local player's table. Rows and Seated read back what the lobby lists and how many
 * seats are taken. The buyback test skips real play: the server pushes a game start and a round
 * end straight to the local user, and the request the client sends back is read from GameRequests.
 */
using System.Linq;
using Com.Obdalio;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.View.Component.BetSelect;
using Com.Obdalio.View.Popup.Lobby;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rami.Tests
{
	/// <summary>
	/// Online tables: the menu's play and lobby, the lobby's popups and filters, the waiting and
	/// buyback popups, against the in-process game server and a second player's session.
	/// </summary>
	public class TableTests
	{
		private static readonly string Create = TableManager.PREFIX + (short)TableCommand.CreateTable;
		private static readonly string PlayNow = TableManager.PREFIX + (short)TableCommand.PlayNow;

		/// <summary>
		/// The winner value is checked as stake times players: 50 × 1 = 50 while alone, 50 × 4 =
		/// 200 once the bots fill the table.
		/// </summary>
		[Fact]
		public void TrainingStakeCreatesTrainingTableThenPlayWithBotAndLeave()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			Press(50, "_playNowButton");

			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			Assert.True(table.IsTraining);
			Assert.Equal(50, table.Bet);
			Assert.Equal("50", GameWorld.Text("WaitingPopup/CostValue"));
			Assert.Equal("50", GameWorld.Text("WaitingPopup/WinnerValue"));
			Assert.Equal("101 points", GameWorld.Text("WaitingPopup/Point"));
			Assert.Equal("1 joueur", GameWorld.Text("WaitingPopup/CurrentPlayer"));

			GameWorld.Click("PlayWithBotButton");
			Assert.Equal("4 joueurs", GameWorld.Text("WaitingPopup/CurrentPlayer"));
			Assert.Equal("200", GameWorld.Text("WaitingPopup/WinnerValue"));

			// Leaving takes three clicks: close the waiting popup, exit, then confirm. The
			// three-second wait covers the return to the menu scene.
			GameWorld.Click("WaitingPopup/CloseButton");
			GameWorld.Click("_exitButton");
			GameWorld.Click("YesButton");
			GameWorld.Wait(3f);
			Assert.NotNull(Host.Find("GameMenu"));
			Assert.NotNull(Host.Find("Intro/_friendBar/_root/_quitButton"));
		}

		[Fact]
		public void PlayNowOnStakeWithVariantThenAJoiningPlayerUpdatesTheWaitingPopup()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			// Clicking the variant select before pressing the stake makes the table variant 2. At
			// the 500 stake the target is 151 points, and unlike the training table there is a
			// countdown and no play-with-bot button.
			GameWorld.Click("GameMenu/VariantSelect");
			Press(500, "_playNowButton");

			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			Assert.Equal(2, table.Variant);
			Assert.Equal(500, table.Bet);
			Assert.Equal("500", GameWorld.Text("WaitingPopup/CostValue"));
			Assert.Equal("151 points", GameWorld.Text("WaitingPopup/Point"));
			Assert.Equal("500", GameWorld.Text("WaitingPopup/LoserValues[0]"));
			Assert.NotNull(Host.Find("WaitingPopup/Countdown/clock"));
			Assert.Null(Host.Find("WaitingPopup/PlayWithBotButton"));

			PlayerSession other = ServerHost.OpenSession();
			// A play-now request from a second session with the same variant and stake seats it at
			// this table: 2 players, winner 500 × 2 = 1000.
			other.Send(PlayNow, NewTable(2, 500));
			GameWorld.Wait(1f);
			Assert.Equal("2 joueurs", GameWorld.Text("WaitingPopup/CurrentPlayer"));
			Assert.Equal("1000", GameWorld.Text("WaitingPopup/WinnerValue"));
		}

		[Fact]
		public void PrivateTableFromLobbyCreatePopupNeedsAPassword()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			Press(100, "_lobbyButton");
			GameWorld.Click("LobbyPopup/CreateButton");
			// One click on the type select makes the table private. Without a password the popup
			// shows its error, and no table reaches the server.
			GameWorld.Click("CreateTablePopup/TypeSelect");
			GameWorld.Click("CreateTablePopup/PlayButton");
			Assert.NotNull(Host.Find("CreateTablePopup/PassError"));
			Assert.Empty(ServerHost.GameServer.Tables.All);

			Assert.True(Host.Type("CreateTablePopup/PasswordInput", "secret"));
			GameWorld.Click("CreateTablePopup/PlayButton");
			GameWorld.Wait(1f);
			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			Assert.Equal("secret", table.Password);
			Assert.Null(Host.Find("CreateTablePopup"));
			Assert.Null(Host.Find("LoadingPopup"));
			Assert.Equal("100", GameWorld.Text("WaitingPopup/CostValue"));
		}

		[Fact]
		public void LobbyPlayNowPopupJoinsTableOfChosenVariantAndLoadingEnds()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			Press(100, "_lobbyButton");
			GameWorld.Click("LobbyPopup/PlayNowButton");
			// One click on the variant select in the play-now popup gives variant 2.
			GameWorld.Click("PlayNowPopup/VariantSelect");
			GameWorld.Click("PlayNowPopup/PlayButton");
			GameWorld.Wait(1f);
			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			Assert.Equal(2, table.Variant);
			Assert.Equal(100, table.Bet);
			Assert.Null(Host.Find("PlayNowPopup"));
			Assert.Null(Host.Find("LoadingPopup"));
			Assert.Null(Host.Find("LobbyPopup"));
			Assert.Equal("100", GameWorld.Text("WaitingPopup/CostValue"));
		}

		[Fact]
		public void LobbyFiltersTypeVariantStakeAndAsksPrivateTablesPassword()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			// Three tables from other sessions: variant 2 at 100, variant 3 at 100 with password
			// "pw", and variant 4 at 500. Opened from the 100 stake, the lobby lists only the
			// first two.
			ServerHost.OpenSession().Send(Create, NewTable(2, 100));
			PlayerSession creator = ServerHost.OpenSession();
			creator.Send(Create, NewTable(3, 100, "pw"));
			ServerHost.OpenSession().Send(Create, NewTable(4, 500));
			Press(100, "_lobbyButton");
			Assert.Equal(new[] { 2, 3 }, Rows());

			// The type box cycles: public only (2), private only (3), then back to all, which is
			// why the next bet click lists only the 500 table.
			GameWorld.Click("LobbyPopup/TypeSelectBox");
			Assert.Equal(new[] { 2 }, Rows());
			GameWorld.Click("LobbyPopup/TypeSelectBox");
			Assert.Equal(new[] { 3 }, Rows());
			GameWorld.Click("LobbyPopup/TypeSelectBox");
			GameWorld.Click("LobbyPopup/BetSelectBox");
			Assert.Equal(new[] { 4 }, Rows());
			// The bet box is clicked until it reads "Tous", at most nine times, so a missing
			// option ends in the assertion rather than an endless loop.
			for (int i = 0; i < 9 && GameWorld.Text("LobbyPopup/BetSelectBox/Label") != "Tous"; i++)
			{
				GameWorld.Click("LobbyPopup/BetSelectBox");
			}
			Assert.Equal(new[] { 2, 3, 4 }, Rows());
			// The first variant click picks a variant with no table here; two more leave only the
			// variant-3 table.
			GameWorld.Click("LobbyPopup/VariantSelectBox");
			Assert.Empty(Rows());
			GameWorld.Click("LobbyPopup/VariantSelectBox");
			GameWorld.Click("LobbyPopup/VariantSelectBox");
			Assert.Equal(new[] { 3 }, Rows());
			// The row of a three-player table has three name slots: the creator first, the free
			// seats empty, and no fourth slot.
			Assert.Equal("3 joueurs", GameWorld.Text("Content/TableItem(Clone)/Variant"));
			Assert.Equal("100", GameWorld.Text("Content/TableItem(Clone)/Bet"));
			Assert.Equal(creator.Account.Profile.Name, GameWorld.Text("Content/TableItem(Clone)/Players[0]/NameLabel"));
			Assert.Equal(string.Empty, GameWorld.Text("Content/TableItem(Clone)/Players[1]/NameLabel"));
			Assert.Null(Host.Find("Content/TableItem(Clone)/Players[3]"));

			// Clicking the row doesn't seat the local player; only the creator sits there. A wrong
			// password brings a message popup, and the right one joins, giving 2 players.
			Host.Click(Host.Find("LobbyPopup/ScrollView/Content").GetComponentInChildren<TableItem>().gameObject);
			GameWorld.Wait(1f);
			Assert.Equal(1, Seated(3));
			Assert.True(Host.Type("LobbyPopup/PasswordInput", "nope"));
			GameWorld.Click("LobbyPopup/JoinButton");
			Assert.Contains("Mot de passe incorrect.", GameWorld.Screen);
			GameWorld.Click("MessagePopup/CloseButton");
			Assert.True(Host.Type("LobbyPopup/PasswordInput", "pw"));
			GameWorld.Click("LobbyPopup/JoinButton");
			GameWorld.Wait(1f);
			Assert.Equal("2 joueurs", GameWorld.Text("WaitingPopup/CurrentPlayer"));
		}

		[Fact]
		public void TooFewChipsShowNoMoneyPopupFromCreatePopupAndFromMenu()
		{
			GameWorld.Start();
			// Logs in with a stored token of a seeded account whose chips are too few. Both the
			// create popup and the menu's play now must stop at the no-money popup, without any
			// table on the server.
			GameWorld.RestartWithToken("seed-token-denis");
			GameWorld.Wait(2f);
			Press(100, "_lobbyButton");
			GameWorld.Click("LobbyPopup/CreateButton");
			GameWorld.Click("CreateTablePopup/PlayButton");
			Assert.NotNull(Host.Find("NoMoneyPopup"));
			Assert.Empty(ServerHost.GameServer.Tables.All);

			GameWorld.Click("NoMoneyPopup/CloseButton");
			GameWorld.Click("CreateTablePopup/CloseButton");
			GameWorld.Click("LobbyPopup/CloseButton");
			Assert.Null(Host.Find("NoMoneyPopup"));
			Press(100, "_playNowButton");
			Assert.NotNull(Host.Find("NoMoneyPopup"));
		}

		[Fact]
		public void RoundEndWithLocalPlayerOutShowsBuybackCostAndTotalsAndSendsBuyback()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			Press(1000, "_playNowButton");
			GameWorld.Wait(8f);
			GameWorld.Click("PlayWithBotButton");
			ServerTable table = ServerHost.GameServer.Tables.All.Single();
			ServerUser me = table.Seats[0].User;

			ISFSObject start = new SFSObject();
			start.PutInt("e", 0);
			start.PutInt("t", 15000);
			// The round end is sent right after a game start. "t" holds the seats' totals 210, 40,
			// 120, 15, and the popup lists them lowest first: 15, 40, 120, 210. At the 1000 stake
			// the buyback cost shown is 500.
			ServerHost.GameServer.Send(me, Game(GameCommand.GameStart), start);
			ISFSObject end = new SFSObject();
			end.PutByte("w", 255);
			end.PutShortArray("p", new short[] { 60, 5, 0, 10 });
			end.PutShortArray("t", new short[] { 210, 40, 120, 15 });
			end.PutByteArray("m", new ByteArray(new byte[] { 0 }));
			ServerHost.GameServer.Send(me, Game(GameCommand.RoundEnd), end);
			GameWorld.Wait(1f);

			Assert.Equal("500", GameWorld.Text("BuybackPopup/CostValue"));
			string[] totals = Enumerable.Range(0, 4).Select(i => GameWorld.Text("BuybackPopup/TotalPoints[" + i + "]")).ToArray();
			Assert.Equal(new[] { "15", "40", "120", "210" }, totals);

			GameWorld.Click("BuybackPopup/BuybackButton");
			// The buyback click must be the last game request recorded: a player action with "a"
			// set to Buyback and "b" true.
			RecordedRequest buyback = ServerHost.GameServer.GameRequests.Last();
			Assert.Equal(Game(GameCommand.PlayerAction), buyback.Command);
			Assert.Equal((byte)PlayerAction.Buyback, buyback.Parameters.GetByte("a"));
			Assert.True(buyback.Parameters.GetBool("b"));
		}

		#region Helpers
		/// <summary>
		/// "t" is always false here, and "p" is added only when a password is given, so the table
		/// is private only then.
		/// </summary>
		private static ISFSObject NewTable(int variant, int bet, string password = null)
		{
			ISFSObject data = new SFSObject();
			data.PutByte("v", (byte)variant);
			data.PutInt("b", bet);
			data.PutBool("t", false);
			if (password != null)
			{
				data.PutUtfString("p", password);
			}
			return data;
		}

		/// <summary>
		/// A game command's name is the prefix followed by the command's number.
		/// </summary>
		private static string Game(GameCommand command)
		{
			return BaseGameManager.PREFIX + (short)command;
		}

		private static int Seated(int variant)
		{
			// Single throws unless exactly one table has that variant.
			return ServerHost.GameServer.Tables.All.Single(t => t.Variant == variant).Seats.Count(s => s.User != null);
		}

		/// <summary>Clicks the button of the menu's item of that stake; two seconds (a scene load).</summary>
		private static void Press(int chip, string button)
		{
			// The chip text must equal chip.ToString() exactly, so a stake is found only as
			// written that way, such as "1000". First throws when no item matches.
			GameObject stake = Host.Find("GameMenu").GetComponentsInChildren<GameMenuSelectItem>()
				.First(item => Child(item.gameObject, "_chipText").GetComponent<Text>().text == chip.ToString()).gameObject;
			Assert.True(Host.Click(Child(stake, button)));
			GameWorld.Wait(2f);
		}

		private static GameObject Child(GameObject root, string name)
		{
			// GetComponentsInChildren also returns root itself and skips inactive objects, so a
			// hidden child is never found and First throws.
			return root.GetComponentsInChildren<Transform>().First(t => t.gameObject.name == name).gameObject;
		}

		/// <summary>The variants of the lobby's rows, in order.</summary>
		private static int[] Rows()
		{
			// Rows come in hierarchy order, which is the order the lobby shows them.
			return Host.Find("LobbyPopup/ScrollView/Content").GetComponentsInChildren<TableItem>().Select(row => row.Table.Variant).ToArray();
		}
		#endregion
	}
}
