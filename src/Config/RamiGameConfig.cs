/*
 * Supplies the fixed settings of the rummy client by overriding GameConfig members: app and store
 * identity, ad and analytics keys, the SmartFox zone and client version, contact details and the
 * asset bundle location. Each getter returns a constant except AppId, which depends on the test
 * flag, and AssetBundleUrl, which builds on the base value.
 */
using UnityEngine;
using Com.Obdalio.Data;
using Com.Obdalio.WebService;
using Com.Obdalio.Helper;

namespace Com.Obdalio.Config
{
    /// <summary>
    /// Holds no state; every value comes from a property getter, so each read recomputes it.
    /// </summary>
    public class RamiGameConfig : GameConfig
    {
        public RamiGameConfig()
        {
        }

        public override int AppId
        {
            get
            {
                // Test builds report app id 6 and all others 5, and the choice follows
                // TestHelper.IsTest at each read rather than being fixed at construction.
                return TestHelper.IsTest ? 6 : 5;
            }
        }

        public override string GameName
        {
            get
            {
                // GameName is also a path segment of AssetBundleUrl, so changing it changes where
                // bundles are looked up.
                return "rummy";
            }
        }
        public override Store PublishStore
        {
            get
            {
                return Store.Google;
            }
        }

        public override string AssetBundleUrl
        {
            get
            {
                var baseUrl = base.AssetBundleUrl;
                // Appends game, app version and platform segments to the base URL, each followed
                // by a slash; for a base of X/, version 1.2 and platform P this yields
                // X/rummy/1.2/P/. The version is whatever Model.Instance holds at the moment of
                // the read.
                return baseUrl + GameName + "/" + Model.Instance.AppVersion + "/" + Platform + "/";
            }
        }

        public override string PublishName
        {
            get
            {
                return "Obdalio Rami";
            }
        }
        public override string AppsFlyeriOSId
        {
            get
            {
                return "YOUR_APPSFLYER_IOS_APP_ID";
            }
        }

        public override string AppsFlyerAndroidId
        {
            get
            {
                return "com.example.rami";
            }
        }
        /// <summary>
        /// The ad unit ids are protected, so only GameConfig and its subclasses can read them.
        /// </summary>
        protected override string AdmobAndroidInterstitialAdsId
        {
            get
            {
                return "YOUR_ADMOB_ANDROID_INTERSTITIAL_AD_UNIT_ID";
            }
        }
        protected override string AdmobiOSInterstitialAdsId
        {
            get
            {
                return "YOUR_ADMOB_IOS_INTERSTITIAL_AD_UNIT_ID";
            }
        }
        protected override string AdmobAndroidBannerAdsId
        {
            get
            {
                return "YOUR_ADMOB_ANDROID_BANNER_AD_UNIT_ID";
            }
        }
        protected override string AdmobIOSBannerAdsId
        {
            get
            {
                return "YOUR_ADMOB_IOS_BANNER_AD_UNIT_ID";
            }
        }
        public override string AppLovinSDKKey
        {
            get
            {
                return "YOUR_APPLOVIN_SDK_KEY";
            }
        }
        public override string GoogleProjectNumber
        {
            get
            {
                return "YOUR_GOOGLE_PROJECT_NUMBER";
            }
        }
        /// <summary>
        /// The client version is a short, so any new value must fit in 16 bits.
        /// </summary>
        public override short SmartFoxClientVersion
        {
            get
            {
                return 10;
            }
        }

        public override string SmartfoxZone
        {
            get
            {
                return "Rami";
            }
        }
        public override string FacebookContactUrl
        {
            get
            {
                return "https://www.facebook.com/messages/t/000000000000000";
            }
        }
        public override string ReportEmail
        {
            get
            {
                return "contact@cardgame.example";
            }
        }
    }
}
