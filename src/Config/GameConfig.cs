using UnityEngine;
using Com.Obdalio.Helper;
using Com.Obdalio.WebService;

namespace Com.Obdalio.Config
{
	public class GameConfig
	{
		public virtual int AppId { get { return -1; } }
		public virtual Store PublishStore { get { return Store.Google; } }
		public virtual string AssetBundleUrl { get { return "https://cdn.game-studio.example/bundle/"; } }

		// WS
		public string WebServiceHost { get { return TestHelper.IsTest ? "https://api.test.game-studio.example/v1/" : "https://api.game-studio.example/v1/"; } }
		public string ImageHost { get { return "https://res.cloudinary.com/demo-account/image/"; } }
		public string Platform {
			get {
				#if UNITY_ANDROID
					return "android";
				#elif UNITY_IOS
					return "ios";
				#else
					return "android";
				#endif
			}
		}
		public virtual string AssetBundleManifestName { get { return Platform; } }
		public virtual string GameName { get { return string.Empty; } }

		public virtual string PublishName { get { return string.Empty; } }


		// Appsflyer
		public string AppsFlyerKey {
			get {
				return "YOUR_APPSFLYER_DEV_KEY";
			}
		}

		public virtual string AppsFlyeriOSId { get { return string.Empty; } }
		public virtual string AppsFlyerAndroidId { get { return string.Empty; } }

		// Admob
		public virtual string AdmobInterstitialAdsId { get { return Platform == "ios" ? AdmobiOSInterstitialAdsId : AdmobAndroidInterstitialAdsId; } }
		protected virtual string AdmobAndroidInterstitialAdsId { get { return string.Empty; } }
		protected virtual string AdmobiOSInterstitialAdsId { get { return string.Empty; } }
		protected virtual string AdmobAndroidBannerAdsId { get { return string.Empty; } }
		protected virtual string AdmobIOSBannerAdsId { get { return string.Empty; } }
		public virtual string AdmobBannerAdsId { get { return Platform == "ios" ? AdmobIOSBannerAdsId : AdmobAndroidBannerAdsId; } }

		// Push notification
		public virtual string GoogleProjectNumber { get { return string.Empty; } }

		// AppLovin
		public virtual string AppLovinSDKKey { get { return string.Empty; } }

		// Smartfox
		public virtual short SmartFoxClientVersion { get { return -1; } }
		public virtual string SmartfoxZone { get { return string.Empty; } }
		public int SmartfoxPort { get {
                return TestHelper.IsTest ? 9933 : 80;
            } }
		public string SmartfoxHost { get {
				return TestHelper.IsTest ? "test.game-studio.example" : "game.game-studio.example";
			} }
		private int SmartfoxWebglPort { get {return 8843; } }
		// Facebook
		public virtual string FacebookContactUrl { get { return string.Empty; } }
		public string FacebookInviteUrl { get { return WebServiceHost + "facebook/invite/" + AppId + ".html"; } }
		public string FacebookPermissions { get {
				return "email";
		} }
		public virtual string ReportEmail { get { return string.Empty; } }
		public string PrivacyUrl { get {
				return "https://www.game-studio.example/confidentialite.php";
		} }
		public string TermOfUseUrl { get {
				return "https://www.game-studio.example/conditions.php";
		} }
	}
}
