// Stand-in for Google Mobile Ads' BannerView (the ad service, on this machine): LoadAd answers at
// once, loaded when the device is online, failed when it is not; Show and Destroy are recorded
// for the host to show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private readonly string adUnitId;
		private readonly AdSize size;
		private readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			EngineHost.Record("ad: banner requested " + adUnitId + " (" + size + ", " + position + ")");
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				if (OnAdFailedToLoad != null)
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
			}
			else if (OnAdLoaded != null)
			{
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public void Show()
		{
			EngineHost.Record("ad: banner shown " + adUnitId);
		}

		public void Destroy()
		{
			EngineHost.Record("ad: banner destroyed " + adUnitId);
		}
	}
}
