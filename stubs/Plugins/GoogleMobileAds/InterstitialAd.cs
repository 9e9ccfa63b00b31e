// Stand-in for Google Mobile Ads' InterstitialAd (the ad service, on this machine): LoadAd
// answers at once, loaded when the device is online, failed when it is not; Show (which opens the
// ad) and Destroy are recorded for the host to show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			EngineHost.Record("ad: interstitial requested " + adUnitId);
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (!loaded)
			{
				if (OnAdFailedToLoad != null)
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
			}
			else if (OnAdLoaded != null)
			{
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			EngineHost.Record("ad: interstitial shown " + adUnitId);
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
			EngineHost.Record("ad: interstitial destroyed " + adUnitId);
		}
	}
}
