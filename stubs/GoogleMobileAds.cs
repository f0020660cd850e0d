// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network; every ad loads at once and a shown ad closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("(Ads) Initialized app " + appId); }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        AdSize() { }
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Debug.Log("(Ads) Banner loaded: " + adUnitId); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; Debug.Log("(Ads) Interstitial loaded: " + adUnitId); }
        public bool IsLoaded() { return loaded; }

        // A shown ad is used up; OnAdClosed follows at once.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("(Ads) Interstitial shown: " + adUnitId);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        string adUnitId;
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            Debug.Log("(Ads) Rewarded video loaded: " + adUnitId);
        }

        public bool IsLoaded() { return loaded; }

        // The video is watched to the end: OnAdRewarded, then OnAdClosed.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("(Ads) Rewarded video shown: " + adUnitId);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        // A fresh shared instance with no subscribers.
        internal static void Reset() { Instance = new RewardBasedVideoAd(); }
    }
}
