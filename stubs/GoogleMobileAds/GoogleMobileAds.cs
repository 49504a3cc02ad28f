// Stand-in for the Google Mobile Ads SDK (MobileAds, AdRequest, RewardedAd and the types its
// events and the files kept in src/GoogleMobileAds name), as GoogleMobileAdsManagerMELRATRA calls
// it. A plain stand-in of the ad service, with no billing: a rewarded ad loads on a later frame
// and, when shown, opens, reports its reward and closes, raising the SDK's events on the main
// thread from a frame-driven executor. RewardedAd.FailNextLoad makes a load fail.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common.Mediation.UnityAds;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("GoogleMobileAds: Initialize " + appId);
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
            Debug.Log("GoogleMobileAds: SetiOSAppPauseOnBackground " + pause);
        }
    }

    public class AdRequest
    {
        AdRequest()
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

    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeTemplateAd
    {
    }

    public class BannerView
    {
    }

    public class InterstitialAd
    {
    }

    public class RewardedAd
    {
        /// <summary>
        /// The stand-in's own switch, not SDK API: when set, the next LoadAd fails with this message
        /// (OnAdFailedToLoad), and the switch clears.
        /// </summary>
        public static string FailNextLoad;

        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public RewardedAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request)
        {
            string failure = FailNextLoad;
            FailNextLoad = null;
            loaded = false;
            Debug.Log("GoogleMobileAds: RewardedAd " + adUnitId + " loading");
            AdEventExecutor.Later(() =>
            {
                if (failure != null)
                {
                    Debug.Log("GoogleMobileAds: RewardedAd failed to load: " + failure);
                    OnAdFailedToLoad?.Invoke(this, new AdErrorEventArgs { Message = failure });
                    return;
                }
                loaded = true;
                Debug.Log("GoogleMobileAds: RewardedAd loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// An ad shows once: it opens, the user watches it to the end and earns the ad unit's reward
        /// (one "Reward"), and closes.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                AdEventExecutor.Later(() => OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs { Message = "The ad is not ready to be shown." }));
                return;
            }
            loaded = false;
            AdEventExecutor.Later(() =>
            {
                Debug.Log("GoogleMobileAds: RewardedAd opening");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Debug.Log("GoogleMobileAds: RewardedAd reward earned");
                OnUserEarnedReward?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
                Debug.Log("GoogleMobileAds: RewardedAd closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    /// <summary>
    /// Raises the stand-in's ad events on the main thread, on a frame after the call that caused
    /// them (as the SDK answers later): an action queued during a frame runs at the next frame's
    /// Update. Kept across scene loads; events still waiting when it is destroyed are dropped.
    /// </summary>
    internal class AdEventExecutor : MonoBehaviour
    {
        static AdEventExecutor instance;
        static readonly List<KeyValuePair<float, Action>> queue = new List<KeyValuePair<float, Action>>();

        internal static void Later(Action action)
        {
            if (instance == null)
            {
                var go = new GameObject("AdEventExecutor");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdEventExecutor>();
            }
            queue.Add(new KeyValuePair<float, Action>(Time.time, action));
        }

        void Update()
        {
            var due = queue.FindAll(entry => entry.Key < Time.time);
            queue.RemoveAll(entry => entry.Key < Time.time);
            foreach (var entry in due)
            {
                entry.Value();
            }
        }

        void OnDestroy()
        {
            queue.Clear();
        }
    }
}

namespace GoogleMobileAds.Mediation
{
    public static class UnityAdsClientFactory
    {
        public static IUnityAdsClient UnityAdsInstance()
        {
            return new UnityAdsClient();
        }

        class UnityAdsClient : IUnityAdsClient
        {
            public void SetGDPRConsentMetaData(bool consent)
            {
                Debug.Log("GoogleMobileAds: Unity Ads GDPR consent " + consent);
            }
        }
    }
}
