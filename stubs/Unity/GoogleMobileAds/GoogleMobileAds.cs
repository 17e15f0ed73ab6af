// Stand-in for the Google Mobile Ads (AdMob) Unity plugin, GoogleMobileAds.Api: interstitials and rewarded video.
// There is no ad network here: every load reports no fill (OnAdFailedToLoad) unless a test's own call set
// FillForTests on the ad type; then the load succeeds (OnAdLoaded) and Show plays the ad at once. Showing a full-screen
// ad pauses the app as on Android: OnApplicationPause(true) before, OnApplicationPause(false) after the ad closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        /// <summary>Test switch: loads succeed (an ad is ready). Never set by the game or the start.</summary>
        public static bool FillForTests;

        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = FillForTests;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill for ad unit " + adUnitId });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.ApplicationPause(true);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
            Engine.ApplicationPause(false);
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        /// <summary>Test switch: loads succeed (a video is ready). Never set by the game or the start.</summary>
        public static bool FillForTests;

        /// <summary>Reward the ad unit grants (set in the AdMob console for a real unit).</summary>
        public static Reward RewardForTests = new Reward { Type = "Reward", Amount = 1 };

        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        bool loaded;

        RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = FillForTests;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill for ad unit " + adUnitId });
        }

        public bool IsLoaded() => loaded;

        /// <summary>Plays the loaded video to its end: opening, started, rewarded, closed.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.ApplicationPause(true);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = RewardForTests.Type, Amount = RewardForTests.Amount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
            Engine.ApplicationPause(false);
        }
    }
}
