/*
 * Shows Google Mobile Ads banner and interstitial ads from a single persistent instance. Awake
 * keeps the first instance across scene loads and destroys later copies, and callers reach it
 * through GetInstance. Each request picks one ad unit ID at random from the matching public array
 * and replaces any earlier ad of that kind. It then registers logging handlers and loads the ad
 * with a request built by CreateAdRequest. An interstitial must be requested before
 * ShowInterstitial is called, since showing only checks whether the current one has loaded.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class GoogleAdMobManager : MonoBehaviour
{
    public string[] adInterstitialUnitId;
    public string[] adBannerUnitId;

	private static GoogleAdMobManager _instance;
	private InterstitialAd interstitial;
	private BannerView bannerView;
	private void Awake()
	{
		if (_instance == null)
        {
			_instance = this;
			DontDestroyOnLoad(this.transform.gameObject);
		}
        else
        {
			// Destroying the whole GameObject rather than just this component removes any
			// duplicate, so only one manager holds ads.
			Destroy(this.transform.gameObject);
		}
	}

	public static GoogleAdMobManager GetInstance()
	{
		// Returns null until some instance has run Awake.
		return _instance;
	}
	

    #region BANNER

    public void DestroyBanner()
    {
        if (bannerView != null)
            bannerView.Destroy();
    }

    public void RequestBanner()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1. With three IDs it picks 0, 1 or 2. The array must not be empty.
        int adBannerTargetID = UnityEngine.Random.Range(0, adBannerUnitId.Length);
        string AD_UNIT_ID = adBannerUnitId[adBannerTargetID];

        // Create a smart banner at the top left of the screen.
        if (bannerView != null)
            bannerView.Destroy();
        // The earlier banner was destroyed just above, so only one banner view is live at a time.
        bannerView = new BannerView(AD_UNIT_ID, AdSize.SmartBanner, AdPosition.TopLeft);
        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }
    
    #endregion

    #region INTERSTITIAL
    
    public void RequestInterstitial()
    {
        int adInterstitialTargetID = UnityEngine.Random.Range(0, adInterstitialUnitId.Length);
        string AD_UNIT_ID = adInterstitialUnitId[adInterstitialTargetID];

        // Create an interstitial.
        if (interstitial != null)
            interstitial.Destroy();
        // The old interstitial is destroyed before the reference is replaced, so only one
        // interstitial is live.
        interstitial = new InterstitialAd(AD_UNIT_ID);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }
    
    //SHOW INTERSTITIAL AD
    public void ShowInterstitial()
    {
        // IsLoaded stays false until the ad finishes loading. Until then this call only logs, and
        // the caller has to try again later.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            print("Interstitial is not ready yet");
        }
    }
    
    
    #endregion INTERSTITIAL
    
    #region booth

    public void ShowBanner()
    {
        // Does nothing until RequestBanner has created a view.
        if (bannerView != null)
        {
            print("Show banner");
            bannerView.Show();
        }
    }
    
    //CREATE AD REQUEST (INTERSTITIAL AND BANNER USES THE SEME AD REQUEST)
    private AdRequest CreateAdRequest()
    {
        // Create an ad request with keywords.
        return new AdRequest.Builder()
            .AddKeyword("games")
            .AddKeyword("slotcar")
            .AddKeyword("toy")
            .AddKeyword("excalectric")
            .AddKeyword("SCX")
            .AddKeyword("Carrera")
            .AddKeyword("race")
            .AddKeyword("Ninco")
            .AddKeyword("ScaleAuto")
            .AddKeyword("track")
            .AddKeyword("Slot.it")
            .AddKeyword("AnkiDrive")
            .AddKeyword("NSR")
            .AddKeyword("Slot Racing")
            .AddKeyword("drag")
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }
    #endregion booth
    
    #region Interstitial callback handlers

    /// <summary>
    /// These interstitial handlers and the banner handlers below only log the event. They change no
    /// state, so a failed load is not retried here.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }
    
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }
    
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }
    
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }
    
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }


    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion
}
