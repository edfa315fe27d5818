// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): InterstitialAd. LoadAd
// loads on a later frame (OnAdLoaded, then IsLoaded is true; OnAdFailedToLoad when the ad unit id
// is empty); Show of a loaded ad raises OnAdClosed on the next frame, as
// if the player closed it; the ad is then used up. All recorded in MobileAds.Calls.
// Written from its callers.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private readonly string _adUnitId;
		private bool _isLoaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			_adUnitId = adUnitId;
			MobileAds.Record("InterstitialAd " + adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			MobileAds.Record("InterstitialAd.LoadAd " + _adUnitId);
			MobileAdsEventExecutor.NextFrame(() =>
			{
				if (string.IsNullOrEmpty(_adUnitId))
				{
					MobileAds.Record("InterstitialAd.OnAdFailedToLoad " + _adUnitId);
					if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				}
				else
				{
					_isLoaded = true;
					MobileAds.Record("InterstitialAd.OnAdLoaded " + _adUnitId);
					if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return _isLoaded;
		}

		public void Show()
		{
			MobileAds.Record("InterstitialAd.Show " + _adUnitId + (_isLoaded ? string.Empty : " (not loaded)"));
			if (!_isLoaded)
			{
				return;
			}
			_isLoaded = false;
			MobileAdsEventExecutor.NextFrame(() =>
			{
				MobileAds.Record("InterstitialAd.OnAdClosed " + _adUnitId);
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
