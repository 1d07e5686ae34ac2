using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdsManager : MonoBehaviour {
    
    private const string adsIdInt = "ca-app-pub-0000000000000000/0000000001";
    private const string adsIdInt18 = "ca-app-pub-0000000000000000/0000000002";
    private const string adsIdVideo = "ca-app-pub-0000000000000000/0000000003";
    private const string adsIdIntIOS = "ca-app-pub-0000000000000000/0000000004";
    private const string adsIdInt18IOS = "ca-app-pub-0000000000000000/0000000005";
    private const string adsIdVideoIOS = "ca-app-pub-0000000000000000/0000000006";
    
    private InterstitialAd interstitial;
    private InterstitialAd interstitial18;
    
    private bool intLoaded;
    private bool videoLoaded;
    private bool showAfterLoad;

    public static AdsManager Instance;
    
	// Use this for initialization
	void Awake () {
	    if(Instance == null)
	        Instance = this;
	}

    void Start()
    {
        RequestInterstitial();
    }

    public void RequestInterstitial()
    {
        if(Debug.isDebugBuild) return;

#if UNITY_ANDROID
        string adUnitId = adsIdInt;
#elif UNITY_IPHONE
        string adUnitId = adsIdIntIOS;
#else
        string adUnitId = "unexpected_platform";
#endif

        if (interstitial != null)
            interstitial.Destroy();
        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);

        // Called when the ad is closed.
        interstitial.AdClosed += HandleOnAdClosedInter;
    }

    public void RequestInterstitial18()
    {
        if (Debug.isDebugBuild) return;

#if UNITY_ANDROID
        string adUnitId = adsIdInt18;
#elif UNITY_IPHONE
        string adUnitId = adsIdInt18IOS;
#else
        string adUnitId = "unexpected_platform";
#endif

        // Create an interstitial.
        interstitial18 = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial18.LoadAd(request);

        // Called when the ad is closed.
        interstitial18.AdClosed += HandleOnAdClosedInter18;

        interstitial18.AdLoaded += HandleOnAdLoaded18;
    }

    public void ShowInterstitle()
    {
        if(Debug.isDebugBuild) return;

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void Show18()
    {
        if (Debug.isDebugBuild) return;

        if (interstitial18.IsLoaded())
        {
            interstitial18.Show();
        }
        else
        {
            showAfterLoad = true;
        }

    }

    void HandleOnAdClosedInter(object sender, EventArgs e)
    {
        RequestInterstitial();
    }

    void HandleOnAdClosedInter18(object sender, EventArgs e)
    {
        RequestInterstitial();
        NavigationManager.Instance.LoadLevel("Main");
    }

    void HandleOnAdLoaded18(object sender, EventArgs e)
    {
        if (showAfterLoad)
        {
            Show18();
            showAfterLoad = false;
        }
    }
}
