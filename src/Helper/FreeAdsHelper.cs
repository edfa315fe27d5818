/*
 * Runs AdMob interstitial and banner ads, and only for players whose profile is loaded and who are
 * neither VIP nor trial. Start hooks parameter, popup, table, logout and VIP events. The first
 * server parameter update builds the ads from USE_ADS_END_GAME and USE_BANNER_ADS and requests
 * both. Show plays an interstitial when one is loaded and the free-ads pause has ended, and
 * otherwise runs the caller's callback at once. The banner appears only when it is loaded and no
 * popup, notification or table is active. The length of the pause between interstitials comes from
 * FREE_ADS_DELAY.
 */
using UnityEngine;
using System;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.Smartfox.Parameter;
using Com.Obdalio.View.Notification;
using Com.Obdalio.WebService.Account;
using Com.Obdalio.Data;
using GoogleMobileAds.Api;

namespace Com.Obdalio.Helper
{
	/// <summary>
	/// Created on first use on a persistent GameObject (again when a host reset destroyed it); ads
	/// are only set up once the first server parameter update arrives.
	/// </summary>
	public class FreeAdsHelper : MonoBehaviour
	{
		#region ADMOB 
		/// <summary>
		/// Set from USE_ADS_END_GAME, where 1 means on; the interstitial object is built only when
		/// this is true.
		/// </summary>
		private bool _isUseAdsEndGame;
		#endregion
        
        private const string _InstanceName = "FreeAdsHelper";
        /// <summary>
        /// Unity's overloaded == makes a destroyed helper compare equal to null, so the getter
        /// builds a fresh one in that case.
        /// </summary>
        private static FreeAdsHelper _instance;
		public static FreeAdsHelper Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject gameObject = new GameObject();
					gameObject.name = _InstanceName;
					_instance = gameObject.AddComponent<FreeAdsHelper>();
					DontDestroyOnLoad(_instance);
				}
				return _instance;
			}
        }
        /// <summary>
        /// Holds the callback of the interstitial now on screen; OnAdClosed runs it and then clears
        /// it.
        /// </summary>
        private System.Action _onCompletePlayAds;

        #region ADMOB
        private InterstitialAd _interstitialAd;
        string interstitialId = "ca-app-pub-0000000000000000/0000000000";
        /// <summary>
        /// Gate for interstitials: Show clears it on each display, and the delay timer or a new
        /// FREE_ADS_DELAY value sets it again.
        /// </summary>
        private bool _isShowAds = true;
        /// <summary>
        /// Starts at -2 so that the first FREE_ADS_DELAY read counts as a change, unless the server
        /// sends -2. For example, a first value of 60 differs from -2, so the timer Delay becomes
        /// 60.
        /// </summary>
        private int _adsDelay = - 2;
        #endregion

        /// <summary>
        /// Also false while no profile is loaded, so no ad shows before login.
        /// </summary>
        private bool IsNormalPlayer
        {
            get
            {
                Profile profile = GlobalManager.wsManager.Account.Profile;
                return profile != null && !profile.IsVip && !profile.IsTrial;
            }
        }

        #region ADMOB BANNER
        private BannerView _banner;
        private TimerManager.Timer _adsDelayTimer;
        /// <summary>
        /// True only when OnAdLoaded found a ready interstitial; every new request clears it.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Ensures InitializeAds runs once, on the first parameter update.
        /// </summary>
        private bool _isInitialized;
        private bool _isJoinedTable;
        /// <summary>
        /// Stays false when banners are off, because no load handler is attached, so HideBanner
        /// never touches the null _banner.
        /// </summary>
        private bool _isBannerLoaded;
        private bool _isUseBanner;
        #endregion

        void Start()
        {
            SmartfoxParameterManager.Instance.UpdateParameterHandler += OnParameterChanged;
            GlobalManager.popupManager.ShowPopupHandler += OnShowPopup;
            GlobalManager.popupManager.HidePopupHandler += OnHidePopup;
            GlobalManager.TableManager.TableJoinHandler += OnJoinTable;
            GlobalManager.TableManager.TableLeaveHandler += OnLeaveTable;
            GlobalManager.wsManager.LogOutHandler += OnLogOut;
            GlobalManager.wsManager.Account.VipStatusUpdateHandler += OnUpdateVipStatus;
        }

        /// <summary>
        /// The timer is created even when interstitials are off, because OnParameterChanged sets
        /// its Delay right after this call. RequestAds and RequestBanner do nothing for an ad
        /// object that was not built.
        /// </summary>
        private void InitializeAds()
        {
            int useAds = GlobalManager.parameterManager.GetValue<int>("USE_ADS_END_GAME");
            _isUseAdsEndGame = (useAds == 1);
            if(_isUseAdsEndGame)
            {
                _interstitialAd = new InterstitialAd(Model.Instance.GameConfiguration.AdmobInterstitialAdsId);
                _interstitialAd.OnAdLoaded += OnAdLoaded;
                _interstitialAd.OnAdClosed += OnAdClosed;
                _interstitialAd.OnAdFailedToLoad += OnAdFailedToLoad;
            }
            // The Delay given here is 0; OnParameterChanged replaces it with FREE_ADS_DELAY right
            // after initialization.
            _adsDelayTimer = new TimerManager.Timer(0f, 1, OnCompleteDelayTimer);
            int useBanner = GlobalManager.parameterManager.GetValue<int>("USE_BANNER_ADS");
            _isUseBanner = (useBanner == 1);
            if (_isUseBanner)
            {
                _banner = new BannerView(Model.Instance.GameConfiguration.AdmobBannerAdsId, AdmobHelper.BannerSize, AdmobHelper.AdPosition);
                _banner.OnAdLoaded += OnBannerLoaded;
                _banner.OnAdFailedToLoad += OnBannerFailedToLoad;
            }
            RequestAds();
            RequestBanner();
        }

        /// <summary>
        /// Only hides; a player who loses VIP sees the banner again at the next ShowBanner call.
        /// </summary>
        private void OnUpdateVipStatus(object sender, EventArgs e)
        {
            if (GlobalManager.wsManager.Account.Profile.IsVip)
            {
                HideBanner();
            }
        }

        private void OnLogOut(object sender, EventArgs e)
        {
            HideBanner();
        }

        /// <summary>
        /// Once this flag is false, HideBanner skips the banner. A banner that fails to reload can
        /// therefore stay as it was.
        /// </summary>
        private void OnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            _isBannerLoaded = false;
        }

        //Khi vao` table thi hide banner
        private void OnJoinTable(object sender, EventArgs e)
        {
            _isJoinedTable = true;
            HideBanner();
        }

        /// <summary>
        /// Leaving a table does not show the banner; it returns at the next ShowBanner, for example
        /// when a popup closes.
        /// </summary>
        private void OnLeaveTable(object sender, EventArgs e)
        {
            _isJoinedTable = false;
        }

        /// <summary>
        /// Uses the same conditions as ShowBanner, but hides the banner explicitly when they fail,
        /// because the SDK may display a freshly loaded banner on its own.
        /// </summary>
        private void OnBannerLoaded(object sender, EventArgs e)
        {
            _isBannerLoaded = true;
            if (IsNormalPlayer)
            {
                if (_isUseBanner && _isBannerLoaded && !GlobalManager.popupManager.HasAnyActivePopup &&
                !NotificationManager.Instance.IsShowingNotification && !_isJoinedTable)
                {
                    _banner.Show();
                }
                else
                {
                    _banner.Hide();
                }
            }
            else
            {
                _banner.Hide();
            }
        }

        private void RequestBanner()
        {
            if (_banner != null)
            {
                AdRequest request = new AdRequest.Builder().Build();
                _banner.LoadAd(request);
            }
        }

        //Khi show popup thi hide banner
        void OnShowPopup(object sender, EventArgs e)
        {
            HideBanner();
        }

        //Khi hide popup ma con active popup thi banner se tu hide, con khi khong con active popup nua thi se tu show
        void OnHidePopup(object sender, EventArgs e)
        {
            ShowBanner();
        }

        /// <summary>
        /// Every condition must hold: normal player, banners on and loaded, no active popup or
        /// notification, and not at a table.
        /// </summary>
        public void ShowBanner()
        {
            if (IsNormalPlayer && _isUseBanner && _isBannerLoaded && !GlobalManager.popupManager.HasAnyActivePopup &&
                !NotificationManager.Instance.IsShowingNotification && !_isJoinedTable)
            {
                _banner.Show();
            }
        }

        public void HideBanner()
        {
            if (_isBannerLoaded)
            {
                _banner.Hide();
            }
        }

        /// <summary>
        /// After the one-time setup, acts only when FREE_ADS_DELAY differs from the last value. For
        /// example, 30 then 30 changes nothing, while 30 then -1 turns interstitials off and sets
        /// the Delay to 0.
        /// </summary>
        private void OnParameterChanged(object sender, EventArgs e)
        {
            if(!_isInitialized)
            {
                InitializeAds();
                _isInitialized = true;
            }
            int lastDelayParam = _adsDelay;
            _adsDelay = GlobalManager.parameterManager.GetValue<int>("FREE_ADS_DELAY");
            if (lastDelayParam != _adsDelay)
            {
                // Any value other than -1 allows ads at once; the new Delay applies to the pause
                // after the next ad shown.
                if (_adsDelay != -1)
                {
                    _isShowAds = true;
                    _adsDelayTimer.Delay = _adsDelay;
                    _adsDelayTimer.ResetTimer();

                }
                else
                {
                    _isShowAds = false;
                    _adsDelayTimer.Delay = 0;
                    _adsDelayTimer.ResetTimer();
                }
            }
        }


        /// <summary>
        /// The pause started in Show has ended, so the next Show may play an ad.
        /// </summary>
        private void OnCompleteDelayTimer(TimerManager.Timer timer)
        {
            _isShowAds = true;
        }

        #region ADMOB INTERSTITIAL

        /// <summary>
        /// The flag is cleared before loading so that Show cannot count on an ad that the new
        /// request replaces.
        /// </summary>
        private void RequestInterstitial()
        {
            _isLoaded = false;
            if (_interstitialAd != null)
            {
                AdRequest request = new AdRequest.Builder().Build();
                _interstitialAd.LoadAd(request);
            }
        }

        /// <summary>
        /// Asks the SDK again instead of setting true, so the flag follows the ad's real state.
        /// </summary>
        private void OnAdLoaded(object sender, EventArgs e)
        {
            _isLoaded = IsAdsLoaded();
        }

        /// <summary>
        /// Order matters: analytics, then the waiting callback, then a new load for the next Show.
        /// </summary>
        private void OnAdClosed(object sender, EventArgs e)
        {
            AnalyticsHelper.Instance.TrackAdsComplete();
            if (_onCompletePlayAds != null)
            {
                _onCompletePlayAds();
                // Each callback added through Show runs once, after its own ad.
                _onCompletePlayAds = null;
            }
            _isLoaded = false;
            RequestAds();
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            _isLoaded = false;
        }

        /// <summary>
        /// Called from Show only after _isLoaded is true, and _isLoaded is set only by this ad's
        /// own load event, so _interstitialAd is not null here.
        /// </summary>
        private bool IsAdAvailable()
        {
            return _interstitialAd.IsLoaded();
        }

        private void ShowAds()
        {
            AnalyticsHelper.Instance.TrackAdsView("admob");
            _interstitialAd.Show();
        }

        private void RequestAds()
        {
            RequestInterstitial();
        }

        #endregion

        private bool IsAdsLoaded()
        {
            return _interstitialAd.IsLoaded();
        }

        /// <summary>
        /// Three outcomes: an ad is shown and the callback waits for it to close; there is no ready
        /// ad, so the callback runs now and a load starts; or ads are not allowed, so the callback
        /// just runs. A null callback is allowed in every case.
        /// </summary>
        public void Show(System.Action onCompletePlayAds = null)
        {
            if (IsNormalPlayer && _isShowAds)
            {
                if (_isLoaded && IsAdAvailable())
                {
                    // Both are cleared before the ad plays, so a second Show during the ad runs
                    // its callback at once.
                    _isShowAds = false;
                    _isLoaded = false;
                    if (onCompletePlayAds != null)
                    {
                        _onCompletePlayAds += onCompletePlayAds;
                    }
                    ShowAds();

                    // The pause starts when the ad is shown, not when it is closed, so a long view
                    // uses up part of it; it lasts the timer's Delay (FREE_ADS_DELAY).
                    _adsDelayTimer.ResetTimer();
                    _adsDelayTimer.StartTimer();
                }
                else
                {//// Chua Load ad , request the next interstitial.
                    // _isShowAds stays true here, so the next Show can play an ad as soon as this
                    // load completes.
                    if (onCompletePlayAds != null)
                    {
                        onCompletePlayAds();
                    }
                    RequestAds();
                }
            }
            else if (onCompletePlayAds != null)
            {
                onCompletePlayAds();
            }
        }
    }
}
