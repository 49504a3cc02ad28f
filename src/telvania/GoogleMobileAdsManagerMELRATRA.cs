/*
 * Runs one rewarded-ad request at a time through Google Mobile Ads. Start initialises the SDK and
 * preloads an ad. RequestAndShowRewardedAD stores the caller's success and error callbacks, sets a
 * running flag, and starts a coroutine that loads an ad if none is held, waits until it is loaded
 * and shows it. The ad's event handlers end the request: an earned reward calls success, while a
 * load failure, a show failure or a close without reward calls error. Each of these handlers
 * clears the running flag. A close or a failed show loads a new ad at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

namespace telvania
{
    public class GoogleMobileAdsManagerMELRATRA : MonoSingleton<GoogleMobileAdsManagerMELRATRA>
    {
        private readonly string m_strAppId_Android = "YOUR_ADMOB_APP_ID";
        private readonly string m_strAdUnitId_Android = "YOUR_ADMOB_AD_UNIT_ID";

        private string m_strAppId = string.Empty;
        private string m_strAdUnitId = string.Empty;

        private BannerView m_cBannerView;

        private InterstitialAd m_cInterstitial;

        private RewardedAd m_cRewardedAd;
        private Action m_onSuccess_RewardedAd = null;
        private Action<string> m_onError_RewardedAd = null;

        private bool m_bRunning_RewardedAd = false;

        void Start()
        {
            SetDontDestroy();

            Initialize();
        }

        void Initialize()
        {
            m_strAppId = m_strAppId_Android;
            m_strAdUnitId = m_strAdUnitId_Android;

            MobileAds.SetiOSAppPauseOnBackground(true);
            MobileAds.Initialize(m_strAppId);

            CreateAndLoadRewardedAd();

            m_bRunning_RewardedAd = false;
        }

        void TestRewardedAd()
        {
            RequestAndShowRewardedAD(null, null);
        }

        public void RequestAndShowRewardedAD(Action _onSuccess, Action<string> _onError)
        {
            // A request made while another is running returns at once, and its callbacks are never
            // called.
            if (m_bRunning_RewardedAd)
            {
                return;
            }

            m_bRunning_RewardedAd = true;

            m_onSuccess_RewardedAd = _onSuccess;
            m_onError_RewardedAd = _onError;

            // The coroutine is started by name so it can be stopped by name, both here and in
            // HandleRewardedAdFailedToLoad, which ends the wait when loading fails.
            StopCoroutine("RequestAndShowRewardedAD_Coroutine");
            StartCoroutine("RequestAndShowRewardedAD_Coroutine");
        }

        IEnumerator RequestAndShowRewardedAD_Coroutine()
        {
            // Does nothing when an ad is already held, so the ad preloaded in Initialize or after
            // the last close is reused.
            CreateAndLoadRewardedAd();

            yield return null;

            if (null == m_cRewardedAd)
            {
                yield break;
            }

            // This wait has no timeout of its own; a load failure ends it through the
            // StopCoroutine in HandleRewardedAdFailedToLoad.
            yield return new WaitUntil(() => m_cRewardedAd.IsLoaded());

            ShowRewardedAd();
        }

        void ShowRewardedAd()
        {
            if (null == m_cRewardedAd)
            {
                return;
            }

            if (m_cRewardedAd.IsLoaded())
            {
                m_cRewardedAd.Show();
            }
            else
            {
                MonoBehaviour.print("Rewarded ad is not ready yet");
            }
        }

        void CreateAndLoadRewardedAd()
        {
            //이미 로드된 경우 해제 하지 않는다.
            if(null != m_cRewardedAd)
            {
                return;
            }

            // Handlers are attached only to a newly created ad, so a kept ad is never subscribed
            // twice.
            m_cRewardedAd = new RewardedAd(m_strAdUnitId);

            // Called when an ad request has successfully loaded.
            m_cRewardedAd.OnAdLoaded += HandleRewardedAdLoaded;
            // Called when an ad request failed to load.
            m_cRewardedAd.OnAdFailedToLoad += HandleRewardedAdFailedToLoad;
            // Called when an ad is shown.
            m_cRewardedAd.OnAdOpening += HandleRewardedAdOpening;
            // Called when an ad request failed to show.
            m_cRewardedAd.OnAdFailedToShow += HandleRewardedAdFailedToShow;
            // Called when the user should be rewarded for interacting with the ad.
            m_cRewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
            // Called when the ad is closed.
            m_cRewardedAd.OnAdClosed += HandleRewardedAdClosed;

            AdRequest request = new AdRequest.Builder().Build();
            m_cRewardedAd.LoadAd(request);
        }

        void HandleRewardedAdLoaded(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardedAdLoaded event received");
        }

        void HandleRewardedAdFailedToLoad(object sender, AdErrorEventArgs args)
        {
            MonoBehaviour.print(
                            "HandleRewardedAdFailedToLoad event received with message: "
                                             + args.Message);

            StopCoroutine("RequestAndShowRewardedAD_Coroutine");
            // A failed ad never loads; dropped, the next request loads a new one.
            m_cRewardedAd = null;

            // With no request pending, as when the preloaded ad fails, only the ad is dropped and
            // no callback runs.
            if(null != m_onError_RewardedAd)
            {
                m_onError_RewardedAd(args.Message);

                m_onSuccess_RewardedAd = null;
                m_onError_RewardedAd = null;
            }

            m_bRunning_RewardedAd = false;
        }

        void HandleRewardedAdOpening(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardedAdOpening event received");
        }

        void HandleRewardedAdFailedToShow(object sender, AdErrorEventArgs args)
        {
            MonoBehaviour.print(
                            "HandleRewardedAdFailedToShow event received with message: "
                                             + args.Message);

            if (null != m_onError_RewardedAd)
            {
                m_onError_RewardedAd(args.Message);

                m_onSuccess_RewardedAd = null;
                m_onError_RewardedAd = null;
            }

            m_bRunning_RewardedAd = false;

            // An ad that failed to show is spent, as after a close: load a new one.
            m_cRewardedAd = null;
            CreateAndLoadRewardedAd();
        }

        void HandleRewardedAdClosed(object sender, EventArgs args)
        {
            MonoBehaviour.print("HandleRewardedAdClosed event received");
            
            // Closed before the reward was earned: the request ends as an error.
            if (null != m_onError_RewardedAd)
            {
                // HandleUserEarnedReward clears both callbacks, so after an earned reward this
                // branch is skipped and only success is reported. Closing early sends this message
                // to the error callback.
                m_onError_RewardedAd("Closed before the reward was earned");

                m_onSuccess_RewardedAd = null;
                m_onError_RewardedAd = null;
            }

            m_bRunning_RewardedAd = false;

            m_cRewardedAd = null;
            CreateAndLoadRewardedAd();
        }

        void HandleUserEarnedReward(object sender, Reward args)
        {
            string type = args.Type;
            double amount = args.Amount;
            MonoBehaviour.print(
                "HandleRewardedAdRewarded event received for "
                            + amount.ToString() + " " + type);

            // Clearing both callbacks here stops the close that follows from also reporting an
            // error.
            if(null != m_onSuccess_RewardedAd)
            {
                m_onSuccess_RewardedAd();

                m_onSuccess_RewardedAd = null;
                m_onError_RewardedAd = null;
            }

            // Unlike close and show failure, a reward does not load a new ad;
            // HandleRewardedAdClosed does that when the ad is dismissed.
            m_bRunning_RewardedAd = false;
        }
    }
}
