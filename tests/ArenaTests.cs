using System;
using System.IO;
using Com.Obdalio;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.View.Popup;
using Com.Obdalio.View.Popup.Arena;
using Servers;
using UnityEngine;
using Xunit;

namespace Rami.Tests
{
	/// <summary>
	/// The arena from the menu's panel: buying in, matchmaking, retiring, the popup's buttons and
	/// leaderboard, against the seed (arena 1 "silver", started, price 500, prizes 200..5000).
	/// </summary>
	public class ArenaTests
	{
		private const string Alice = "seed-token-alice";   // 50000 chips, arena 1 playing with a streak of 3
		private const string Chloe = "seed-token-chloe";   // third of the variant's leaderboard
		private const string Denis = "seed-token-denis";   // 80 chips

		/// <summary>Logs in (a guest when no token) and opens the arena popup from the menu's panel.</summary>
		private static ArenaPopup Open(string token = null)
		{
			GameWorld.Start();
			if (token == null)
			{
				GameWorld.GuestLogin();
			}
			else
			{
				GameWorld.RestartWithToken(token);
				GameWorld.Wait(2f);
			}
			GameWorld.Click("ArenaAnnounceWidget/OpenArenaPopupButton");
			return Host.Find("ArenaPopup").GetComponent<ArenaPopup>();
		}

		private static bool Active(string nameOrPath)
		{
			GameObject go = Host.Find(nameOrPath);
			return go != null && go.activeInHierarchy;
		}

		[Fact]
		public void BuyingInTakesThePriceAndFindsAMatch()
		{
			ArenaPopup popup = Open();
			Assert.Equal("Entrer (500 jetons)", popup.FindMatchBtn.Labels[0].text);
			Assert.True(popup.FindMatchBtn.IsEnable);

			GameWorld.Click("FindMatchBtn");

			Assert.True(GameWorld.Shows("Vous êtes inscrit à l'arène."));
			Assert.Equal("9500", GameWorld.Text("_topbar/ChipLabel"));
			Assert.True(GlobalManager.ArenaManager.IsFindingMatch);
			// The search is answered a few seconds later: meanwhile the menu shows it.
			Assert.True(Active("ArenaLoadingWidget"));
			Assert.False(Active("ArenaMatchReadyPopup"));
			// No lobby while the search goes on.
			GameWorld.Click("ArenaPopup/CloseButton");
			GameWorld.Click("Content/RamiGameMenuSelectItem#2/_lobbyButton");
			Assert.False(Active("LobbyPopup"));
			GameWorld.Wait(3f);
			Assert.True(Active("ArenaMatchReadyPopup"));
		}

		[Fact]
		public void StreakPanelThatNoParentSetsUpShowsItsHeading()
		{
			Open();
			Assert.Equal("Récompenses", GameWorld.Text("RewardListPanel/TopTitle"));
		}

		[Fact]
		public void StreakPanelWithNoStatisticYetListsThePrizes()
		{
			WithSeed(seed => seed.Replace("{ \"arenaId\": 1, \"jackpot\": 25000, \"ccu\": 12, \"registers\": 140 }", string.Empty), () =>
			{
				Open();
				Assert.Empty(Host.Errors);
				Assert.StartsWith("Victoires restantes : ", GameWorld.Text("RewardListPanel/RemainNumberWin"));
			});
		}

		/// <summary>Runs the test on a copy of the seed changed by edit.</summary>
		private static void WithSeed(Func<string, string> edit, Action test)
		{
			string path = Path.Combine(Path.GetTempPath(), "arena-seed-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(path, edit(File.ReadAllText(ServerHost.SeedPath)));
			string seedPath = ServerHost.SeedPath;
			ServerHost.SeedPath = path;
			try
			{
				test();
			}
			finally
			{
				ServerHost.SeedPath = seedPath;
				File.Delete(path);
			}
		}

		[Fact]
		public void BuyingInWithTooFewChipsShowsNoMoney()
		{
			Open(Denis);
			GameWorld.Click("FindMatchBtn");

			Assert.True(Active("NoMoneyPopup"));
			Assert.Null(GlobalManager.wsManager.Arena.Account);
			Assert.False(GlobalManager.ArenaManager.IsFindingMatch);
		}

		[Fact]
		public void FindReadyAcceptJoinsTheArenaTable()
		{
			ArenaPopup popup = Open(Alice);
			Assert.Equal("Chercher un match", popup.FindMatchBtn.Labels[0].text);
			Assert.True(popup.FindMatchBtn.IsEnable);

			GameWorld.Click("FindMatchBtn");
			Assert.False(popup.FindMatchBtn.gameObject.activeSelf);
			Assert.True(popup.CancelBtn.IsEnable);
			GameWorld.Wait(3f);
			ArenaReadyPopup ready = Host.Find("ArenaMatchReadyPopup").GetComponent<ArenaReadyPopup>();
			Assert.True(ready.gameObject.activeSelf);

			GameWorld.Click("AcceptButton");
			// Streak 3: the coming match is the 4th, for the 4th prize.
			Assert.Equal("Gagnez votre 4e match pour remporter", ready.ChipLabel.text);
			Assert.Equal("2500", ready.ChipValue.text);
			GameWorld.Wait(2f);
			Assert.NotNull(Host.Find("RamiGame"));
			Assert.False(ready.gameObject.activeSelf);
			Assert.False(popup.gameObject.activeSelf);
			Assert.True(GlobalManager.TableManager.IsSpecialTable);
			Assert.False(GlobalManager.ArenaManager.IsFindingMatch);
		}

		[Fact]
		public void ArenaManagerFindsCancelsAndTimesOut()
		{
			Open(Alice);
			ArenaManager arena = GlobalManager.ArenaManager;
			MatchReadyArgs ready = null;
			int stops = 0;
			int timeOuts = 0;
			arena.ArenaMatchReadyHandler += (sender, e) => ready = e;
			arena.StopFindingMatchHandler += (sender, e) => stops++;
			arena.FindMatchTimeOutHandler += (sender, e) => timeOuts++;

			Assert.True(arena.FindMatch(1));
			GameWorld.Wait(3.5f);
			Assert.True(arena.IsFindingMatch);
			Assert.False(arena.FindMatch(1));
			Assert.Equal(10000, ready.Time);
			Assert.Equal(3, arena.FindMatchTime);
			Assert.True(GameWorld.Shows("CountTimeValue \"00:03\""));

			Assert.True(arena.CancelFindMatch());
			GameWorld.Wait(0.5f);
			Assert.False(arena.IsFindingMatch);
			Assert.Equal(1, stops);
			Assert.False(arena.CancelFindMatch());

			// Through the popup's buttons: a cancel before the match is found gets none, then the
			// match's time running out unanswered.
			ready = null;
			GameWorld.Click("FindMatchBtn");
			GameWorld.Click("CancelBtn");
			GameWorld.Wait(3f);
			Assert.False(arena.IsFindingMatch);
			Assert.Equal(2, stops);
			Assert.Null(ready);
			GameWorld.Click("FindMatchBtn");
			GameWorld.Wait(12.5f);
			Assert.Equal(1, timeOuts);
			Assert.Equal(3, stops);
			Assert.False(arena.IsFindingMatch);
			Assert.False(Active("ArenaMatchReadyPopup"));
			Assert.Null(Host.Find("RamiGame"));
			// The arena popup is left usable: its search is over and a new one can start.
			Assert.False(Active("FindingObj"));
			Assert.True(Active("FindMatchBtn"));
		}

		[Fact]
		public void RetiringPaysThePrizeOfTheStreak()
		{
			ArenaPopup popup = Open(Alice);
			Assert.Equal("Se retirer", popup.CollectRewardBtn.Labels[0].text);
			Assert.True(popup.CollectRewardBtn.IsEnable);

			GameWorld.Click("CollectRewardBtn");
			Assert.True(GameWorld.Shows("Se retirer maintenant et prendre 1000 jetons ?"));
			GameWorld.Click("RetireButton");
			Assert.Equal("51000", GameWorld.Text("_topbar/ChipLabel"));

			Assert.False(Active("ArenaRetirePopup"));
			Assert.False(popup.CollectRewardBtn.gameObject.activeSelf);
			Assert.Equal("Entrer (500 jetons)", popup.FindMatchBtn.Labels[0].text);
		}

		[Fact]
		public void FindMatchButtonFollowsArenaAndAccountStatus()
		{
			// The seed with the arena closed and Alice's account rewarded (a streak of 2, 700 chips).
			WithSeed(seed => seed
				.Replace("\"name\": \"silver\", \"status\": 1", "\"name\": \"silver\", \"status\": 2")
				.Replace("\"streak\": 3, \"status\": 0, \"reward\": 0", "\"streak\": 2, \"status\": 1, \"reward\": 700"), () =>
			{
				ArenaPopup popup = Open(Alice);
				Assert.Equal("Récompensé", popup.FindMatchBtn.Labels[0].text);
				Assert.False(popup.FindMatchBtn.IsEnable);
				Assert.Equal("Prendre la récompense", popup.CollectRewardBtn.Labels[0].text);

				GameWorld.Click("CollectRewardBtn");
				Assert.Equal("Inscriptions closes", popup.FindMatchBtn.Labels[0].text);
				Assert.False(popup.FindMatchBtn.IsEnable);
				Assert.False(popup.CollectRewardBtn.gameObject.activeSelf);
			});
		}

		[Fact]
		public void LeaderboardIsCentredOnThePlayersRow()
		{
			Open(Chloe);
			GameWorld.Click("Tabs[2]");

			Assert.True(GameWorld.Shows("PlayerName \"Chloé\""));
			EnhancedScroll scroll = Host.Find("ArenaLeaderboardPanel/ScrollView").GetComponent<EnhancedScroll>();
			// Three rows of the same height, Chloé's the third: its middle is at 2.5 / 3 from the top.
			Assert.Equal(1f - 2.5f / 3f, scroll.ScrollNormalizedPosition, 3);
		}
	}
}
