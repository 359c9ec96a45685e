// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), whose ad network can't be
// reached here. An ad loads when Application.internetReachability says the device is online, else
// its load fails; showing a loaded ad prints what the device would show and raises the events of an
// ad watched to its end.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        internal static string AppId { get; private set; }
        public static void Initialize(string appId) { AppId = appId; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; internal set; }
    }

    public class Reward : EventArgs { }

    /// <summary>What the interstitial and the rewarded video share: loading and opening.</summary>
    public abstract class Ad
    {
        private string _adUnitId;
        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        // No ad click leaves the application here.
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public bool IsLoaded() { return _loaded; }

        protected void Load(string adUnitId)
        {
            _adUnitId = adUnitId;
            _loaded = Application.internetReachability != NetworkReachability.NotReachable;
            if (_loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No network to load " + adUnitId });
        }

        // A loaded ad shows once: it is printed, opens and is no longer loaded.
        protected bool Open(string kind)
        {
            if (!_loaded) return false;
            _loaded = false;
            Console.WriteLine("Ad: the " + kind + " of " + _adUnitId + " shows");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }

        protected void Silence()
        {
            _loaded = false;
            OnAdLoaded = OnAdOpening = OnAdClosed = null;
            OnAdFailedToLoad = null;
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string _adUnitId;

        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Load(_adUnitId); }

        public void Show()
        {
            if (Open("interstitial")) Close();
        }

        public void Destroy() { Silence(); }
    }

    /// <summary>One shared video ad; each load names its ad unit.</summary>
    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { Load(adUnitId); }

        public void Show()
        {
            if (!Open("video")) return;
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            Close();
        }

        internal static void Forget() { Instance = new RewardBasedVideoAd(); }
    }
}
