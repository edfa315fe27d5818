// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): AdRequest and its Builder,
// AdSize, AdFailedToLoadEventArgs. Written from its callers.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}
}
