// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): BannerView. LoadAd loads on
// a later frame (OnAdLoaded; OnAdFailedToLoad when the ad unit id is empty); Show and Hide are
// only recorded in MobileAds.Calls. Written from its callers.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		private readonly string _adUnitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, int x)
		{
			_adUnitId = adUnitId;
			MobileAds.Record("BannerView " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " x=" + x);
		}

		public void LoadAd(AdRequest request)
		{
			MobileAds.Record("BannerView.LoadAd " + _adUnitId);
			MobileAdsEventExecutor.NextFrame(() =>
			{
				if (string.IsNullOrEmpty(_adUnitId))
				{
					MobileAds.Record("BannerView.OnAdFailedToLoad " + _adUnitId);
					if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
				}
				else
				{
					MobileAds.Record("BannerView.OnAdLoaded " + _adUnitId);
					if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public void Show()
		{
			MobileAds.Record("BannerView.Show " + _adUnitId);
		}

		public void Hide()
		{
			MobileAds.Record("BannerView.Hide " + _adUnitId);
		}
	}
}
