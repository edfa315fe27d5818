using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Com.Obdalio;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Utils;
using Facebook.Unity;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using Servers;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

namespace Rami.Tests
{
	/// <summary>Analytics names and values, the ad pause, the image memory and disk cache.</summary>
	public class AdsTests
	{
		private const string Shown = "GoogleMobileAds.InterstitialAd.Show ";

		private static int Count(string call)
		{
			return MobileAds.Calls.Count(c => c.StartsWith(call));
		}

		private static string LastBanner()
		{
			return MobileAds.Calls.Last(c => c.StartsWith("GoogleMobileAds.BannerView.S") || c.StartsWith("GoogleMobileAds.BannerView.H"));
		}

		/// <summary>A fresh world whose server parameters are changed before a guest logs in.</summary>
		private static void Login(string delay = "30", string banner = "1")
		{
			GameWorld.Start();
			MobileAds.Calls.Clear();
			ServerHost.State.Seed.Parameters["FREE_ADS_DELAY"] = delay;
			ServerHost.State.Seed.Parameters["USE_BANNER_ADS"] = banner;
			// Firebase's dependency check answers on the thread pool, as the SDK does; wait for it.
			FieldInfo ready = typeof(AnalyticsHelper).GetField("_isFirebaseReady", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True(SpinWait.SpinUntil(() => (bool)ready.GetValue(AnalyticsHelper.Instance), 5000));
			GameWorld.GuestLogin();
		}

		/// <summary>The training stake of the menu: a table of one's own, in the in-game scene.</summary>
		private static void JoinTable()
		{
			GameWorld.Click("RamiGameMenuSelectItem(Clone)/_playNowButton");
		}

		/// <summary>The game server ends the game, won by the local player (40 chips).</summary>
		private static void EndGame()
		{
			int id = GlobalManager.wsManager.Account.Profile.Id;
			ISFSObject end = new SFSObject();
			end.PutUtfStringArray("n", new[] { "Me", "Bot" });
			end.PutIntArray("ai", new[] { id, 0 });
			end.PutIntArray("av", new[] { 2, 3 });
			end.PutByteArray("pi", new ByteArray(new byte[] { 0, 1 }));
			end.PutByteArray("w", new ByteArray(new byte[] { 0 }));
			end.PutIntArray("c", new[] { 40, -20, 0, 0 });
			end.PutIntArray("ne", new[] { 1010, 990, 0, 0 });
			end.PutIntArray("oe", new[] { 1000, 1000, 0, 0 });
			ServerHost.GameServer.Send(ServerHost.GameServer.FindUser(id), BaseGameManager.PREFIX + (short)GameCommand.GameEnd, end);
			GameWorld.Wait(1f);
		}

		private static void AssertTracked(string name, string value = "")
		{
			Assert.Contains("Facebook.LogAppEvent " + name + " value=" + value + " {}", FB.Calls);
			Assert.Contains("Firebase.LogEvent " + name + " {" + (value == "" ? "" : "value=" + value) + "}", FirebaseAnalytics.Calls);
			Assert.Contains("AppsFlyer.trackRichEvent " + name + " {" + (value == "" ? "" : "af_price=" + value) + "}", AppsFlyer.Calls);
		}

		[Fact]
		public void TrackedEventsReachTheThreeStandInsByName()
		{
			FB.Calls.Clear();
			FirebaseAnalytics.Calls.Clear();
			AppsFlyer.Calls.Clear();
			Login();
			int id = GlobalManager.wsManager.Account.Profile.Id;
			AssertTracked("account_register_guest");
			AssertTracked("home_show");
			Assert.Contains("Firebase.SetUserId " + id, FirebaseAnalytics.Calls);
			Assert.Contains("AppsFlyer.setCustomerUserID " + id, AppsFlyer.Calls);

			JoinTable();
			AssertTracked("home_training", "50");
			EndGame();
			AssertTracked("game_end", "40");
			AssertTracked("chip_source", "40");

			// Label and value: the rank is the label, the chips the value.
			AnalyticsHelper.Instance.TrackArenaReceiveBonus(2, 500);
			AssertTracked("arena_receive_bonus_2", "500");
		}

		[Fact]
		public void ReplayShowsOneInterstitialWithinThePause()
		{
			Login("30");
			JoinTable();
			MobileAds.Calls.Clear();
			EndGame();
			GameWorld.Click("ReplayButton");
			Assert.Equal(1, Count(Shown));
			Assert.Equal(1, Count("GoogleMobileAds.InterstitialAd.OnAdClosed"));
			AssertTracked("ads_view_admob");
			AssertTracked("ads_complete");

			// A new ad has loaded, but the pause holds it back; the replay goes on at once.
			EndGame();
			GameWorld.Click("ReplayButton");
			Assert.Equal(1, Count(Shown));
			int replays = 0;
			FreeAdsHelper.Instance.Show(() => replays++);
			Assert.Equal(1, replays);
			Assert.Equal(1, Count(Shown));

			// 29 s after the ad: still paused; 32 s after: shown.
			GameWorld.Wait(25f);
			EndGame();
			GameWorld.Click("ReplayButton");
			Assert.Equal(1, Count(Shown));
			GameWorld.Wait(2f);
			EndGame();
			GameWorld.Click("ReplayButton");
			Assert.Equal(2, Count(Shown));

			// The callback waits for the ad to close.
			GameWorld.Wait(31f);
			FreeAdsHelper.Instance.Show(() => replays++);
			Assert.Equal(3, Count(Shown));
			Assert.Equal(1, replays);
			GameWorld.Wait(1f);
			Assert.Equal(2, replays);
		}

		[Fact]
		public void BannerAndInterstitialFollowTheParametersAndPopups()
		{
			Login("-1");
			Assert.Equal("GoogleMobileAds.BannerView.Show", LastBanner().Split(' ')[0]);
			int replays = 0;
			FreeAdsHelper.Instance.Show(() => replays++);
			Assert.Equal(1, replays);
			Assert.Equal(0, Count(Shown));

			GameWorld.Click("_inboxButton");
			Assert.True(GlobalManager.popupManager.HasAnyActivePopup);
			Assert.Equal("GoogleMobileAds.BannerView.Hide", LastBanner().Split(' ')[0]);
			GameWorld.Click("CloseButton");
			Assert.Equal("GoogleMobileAds.BannerView.Show", LastBanner().Split(' ')[0]);

			// At a table the banner stays hidden.
			JoinTable();
			Assert.Equal("GoogleMobileAds.BannerView.Hide", LastBanner().Split(' ')[0]);

			// A new run with USE_BANNER_ADS 0 has no banner at all.
			Login("30", "0");
			GameWorld.Click("_inboxButton");
			GameWorld.Click("CloseButton");
			Assert.Equal(0, Count("GoogleMobileAds.BannerView"));
		}

		[Theory]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void VipAndTrialPlayersSeeNoAds(bool vip, bool trial)
		{
			const string token = "seed-token-bruno";
			const string bruno = "\"name\": \"Bruno\", \"avatar\": 3, \"facebookId\": \"\", \"isVip\": false, \"isTrial\": false";
			string seedPath = ServerHost.SeedPath;
			string path = Path.Combine(Path.GetTempPath(), "ads-seed-" + Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(path, File.ReadAllText(seedPath).Replace(bruno, bruno.Replace("false, \"isTrial\": false", (vip ? "true" : "false") + ", \"isTrial\": " + (trial ? "true" : "false"))));
			ServerHost.SeedPath = path;
			GameWorld.Start();
			MobileAds.Calls.Clear();
			GameWorld.RestartWithToken(token);
			ServerHost.SeedPath = seedPath;
			File.Delete(path);
			GameWorld.Wait(2f);
			Assert.Equal(token, GlobalManager.wsManager.Token);
			Assert.Equal(1, Count("GoogleMobileAds.InterstitialAd.OnAdLoaded"));
			Assert.Equal(0, Count("GoogleMobileAds.BannerView.Show"));
			int replays = 0;
			FreeAdsHelper.Instance.Show(() => replays++);
			Assert.Equal(1, replays);
			Assert.Equal(0, Count(Shown));
		}

		[Fact]
		public void ImagesComeFromMemoryThenDiskAndAFailureIsNotKept()
		{
			GameWorld.Start();
			string url = Model.Instance.GameConfiguration.ImageHost + "upload/avatar/2.png";
			List<LoadImageHelper.LoadImageItem> got = new List<LoadImageHelper.LoadImageItem>();
			Action<LoadImageHelper.LoadImageItem, int> callback = (item, token) => got.Add(item);

			LoadImageHelper.Load(url, callback, 1, true, url);
			Assert.Empty(got);
			GameWorld.Wait(1f);
			Assert.Single(got);
			Assert.Equal(url, got[0].Url);
			Assert.NotEmpty(got[0].GetTexture().EncodeToPNG());
			string file = Path.Combine(GameWorld.DataPath, "Cache", url.ToMD5());
			Assert.True(File.Exists(file));

			// Memory: the same item, before Load returns.
			LoadImageHelper.Load(url, callback, 2, true, url);
			Assert.Equal(2, got.Count);
			Assert.Same(got[0], got[1]);

			// Disk: a new run without any image host still has it, at once.
			GameWorld.Restart(false);
			LoadImageHelper.Load(url, callback, 3, true, url);
			Assert.Equal(3, got.Count);
			Assert.Equal(url, got[2].Url);
			Assert.Equal(File.ReadAllBytes(file), got[2].GetTexture().EncodeToPNG());

			// A failed load calls back with no texture and is asked again next time.
			string other = Model.Instance.GameConfiguration.ImageHost + "upload/avatar/3.png";
			LoadImageHelper.Load(other, callback, 4, true, other);
			GameWorld.Wait(1f);
			Assert.Equal(4, got.Count);
			Assert.Null(got[3].Url);
			Assert.Null(got[3].GetTexture());
			LoadImageHelper.Load(other, callback, 5, true, other);
			Assert.Equal(4, got.Count);
			Assert.False(File.Exists(Path.Combine(GameWorld.DataPath, "Cache", other.ToMD5())));
		}
	}
}
