/*
 * Checks the client's start-up against in-process servers. A first start shows the guest login
 * page, and guest login reaches the menu, whose stake items must match the seed's parameters. A
 * restart logs in again with the stored token, while an unknown token leads back to the login
 * page. The last tests stop the game server before or after login and expect the no-connection
 * popup, and the network status alert until the server is started again.
 */
using Com.Obdalio.Storage;
using Com.Obdalio.WebService;
using Servers;
using UnityEngine;
using Xunit;

namespace Rami.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The guest login button being found is what counts as the login page being shown.
		/// </summary>
		private static bool LoginPageShown
		{
			get { return Host.Find("Intro/LoginMenu/GuestLoginButton") != null; }
		}

		/// <summary>
		/// The two seed parameters are comma-separated lists read by the same index, so
		/// GAME_MAX_POINTS needs at least as many entries as CREDIT_PAY_FOR_JOIN or the loop
		/// throws. With stakes "100,500" and points "101,151" it expects the text "101 points" with
		/// "100", and "151 points" with "500".
		/// </summary>
		private static void AssertMenuOf(string name)
		{
			Assert.False(LoginPageShown);
			Assert.Contains("NameLabel \"" + name + "\"", GameWorld.Screen);
			Assert.NotNull(Host.Find("Intro/_friendBar/_root/_inboxButton"));
			string[] stakes = ServerHost.State.Seed.Parameters["CREDIT_PAY_FOR_JOIN"].Split(',');
			string[] points = ServerHost.State.Seed.Parameters["GAME_MAX_POINTS"].Split(',');
			Assert.Contains("_chipText \"" + ServerHost.State.Seed.Parameters["TRAINING_CREDIT_PAY_FOR_JOIN"] + "\"", GameWorld.Screen);
			for (int i = 0; i < stakes.Length; i++)
			{
				Assert.Contains("_pointText \"" + points[i] + " points\"", GameWorld.Screen);
				Assert.Contains("_chipText \"" + stakes[i] + "\"", GameWorld.Screen);
			}
		}

		[Fact]
		public void FirstStartShowsLoginPageThenGuestLoginShowsMenuWithStakes()
		{
			GameWorld.Start();
			Assert.True(LoginPageShown);
			// Before login no object named _chipText is found, so no stake item is on screen yet.
			Assert.Null(Host.Find("_chipText"));

			GameWorld.GuestLogin();

			AssertMenuOf(WSManager.Instance.Account.Profile.Name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SecondStartLogsInWithStoredToken()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			int id = WSManager.Instance.Account.Profile.Id;
			string name = WSManager.Instance.Account.Profile.Name;

			// No second guest login: everything asserted below must come from the start itself.
			GameWorld.Restart();
			GameWorld.Wait(1f);

			Assert.True(WSManager.Instance.IsLogin);
			Assert.Equal(id, WSManager.Instance.Account.Profile.Id);
			AssertMenuOf(name);
		}

		[Fact]
		public void UnknownStoredTokenShowsLoginPage()
		{
			GameWorld.Start();
			GameWorld.RestartWithToken("no-such-token");
			GameWorld.Wait(1f);

			Assert.False(WSManager.Instance.IsLogin);
			Assert.True(LoginPageShown);
			Assert.Equal(string.Empty, StorageManager.Load(StorageKey.ObdalioToken, "kept"));
		}

		[Fact]
		public void NoServerShowsNoConnectionPopupWithOfflineButton()
		{
			// The client starts with no servers, so the no-connection popup with its offline
			// button comes up instead of the login page.
			GameWorld.Start(servers: false);

			Assert.NotNull(Host.Find("Popups/NoConnectionPopup/_enterOfflineMode"));
			Assert.False(LoginPageShown);
		}

		[Fact]
		public void GuestLoginWithTheGameServerDownShowsNoConnectionPopup()
		{
			GameWorld.Start();
			ServerHost.StopGameServer();
			GameWorld.GuestLogin();

			Assert.NotNull(Host.Find("Popups/NoConnectionPopup/_enterOfflineMode"));
		}

		[Fact]
		public void LostConnectionShowsInNetworkStatusAndNoConnectionPopupUntilItComesBack()
		{
			GameWorld.Start();
			GameWorld.GuestLogin();
			Assert.Null(Host.Find("NetworkStatus/_root"));

			ServerHost.StopGameServer();
			GameWorld.Wait(1f);
			Assert.NotNull(Host.Find("NetworkStatus/_root/_imageAlert"));
			// While disconnected, the inbox click is what opens the no-connection popup.
			GameWorld.Click("Intro/_friendBar/_root/_inboxButton");
			Assert.NotNull(Host.Find("Popups/NoConnectionPopup"));

			ServerHost.StartGameServer();
			// Eight seconds for the reconnection. After it, both the status bar and the popup must
			// be gone and the session still logged in.
			GameWorld.Wait(8f);
			Assert.Null(Host.Find("NetworkStatus/_root"));
			Assert.Null(Host.Find("Popups/NoConnectionPopup"));
			Assert.True(WSManager.Instance.IsLogin);
		}
	}
}
