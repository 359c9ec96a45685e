using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdMobInterstitial : SingletonMonoBehaviour<AdMobInterstitial> {

    private InterstitialAd _interstitial;
    /// <summary>
    /// Static, so callers can check it through the class without the instance.
    /// </summary>
    private static bool _hasLoaded = false;

    public static bool HasLoaded {
        get => _hasLoaded;
        set => _hasLoaded = value;
    }

    public void Start() {
        // A second copy destroys itself, so only the one Instance keeps an ad loaded and survives
        // scene changes.
        if (this != SingletonMonoBehaviour<AdMobInterstitial>.Instance) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        RequestInterstitial();
    }

    private void RequestInterstitial() {
        var adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        // Initialize an InterstitialAd.
        _interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        _interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        _interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        _interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when an ad click makes the user leave the application.
        _interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        // Called when the ad is closed.
        _interstitial.OnAdClosed += HandleOnAdClosed;

        // Create an empty ad request.
        var request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        _interstitial.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args) {
        _hasLoaded = true;
    }

    /// <summary>
    /// The failed ad is destroyed, and the reload waits for the network instead of retrying at
    /// once.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        _hasLoaded = false;
        if (_interstitial != null) {
            _interstitial.Destroy();
        }
        StartCoroutine(WaitConnectInterstitial(30));
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args) {
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args) {
        _hasLoaded = false;
        // create new one
        if (_interstitial != null) {
            _interstitial.Destroy();
        }
        RequestInterstitial();
    }

    /// <summary>
    /// A shown ad is not shown again, so it is replaced, and HasLoaded stays false until the new
    /// one loads.
    /// </summary>
    public void HandleOnAdClosed(object sender, System.EventArgs args) {
        _hasLoaded = false;
        //create new one
        if (_interstitial != null) {
            _interstitial.Destroy();
        }
        RequestInterstitial();
    }

    public void ShowInterstitial() {
        if (_interstitial.IsLoaded()) {
            _interstitial.Show();
        } else {
            Debug.Log("Interstitial is not ready yet.");
        }
    }

    /// <summary>
    /// Checks reachability every time seconds and requests a new ad only once a connection exists,
    /// then stops. With 30, the earliest retry is 30 seconds after the failure.
    /// </summary>
    IEnumerator WaitConnectInterstitial(float time) {
        while (true) {
            yield return new WaitForSeconds(time);
            // retry once the network is reachable again
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                RequestInterstitial();
                break;
            }
        }
    }
}
