// Stand-in for the platform SDK's reward-video ads (ByteDance.Union): an ad loads after a short
// simulated delay and is then ready; shown, it covers the app (the app loses focus), reports
// shown, reward verified, complete and closed, and gives the focus back. Tests can make the next
// shown video fail with LGSDKAd.FailNextVideo.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    public enum LGRitScenesType
    {
        /// <summary>The default: a scene the game names itself.</summary>
        Custom = 0
    }

    public class LGBaseAdRequestParams
    {
        public class ExpectedImageSize
        {
            public int width;
            public int height;

            public ExpectedImageSize(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }

        public ExpectedImageSize expectedImageSize;
        public string ios_AdId;
        public string android_AdId;
        public string userID;
    }

    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
        public int videoPlayOrientation;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
        public string mediaExtraKey;
        public bool isPopDownLoadWindow;
    }

    public static class LGSDKAd
    {
        /// <summary>Simulated seconds an ad takes to load, and a shown video to play.</summary>
        public static float LoadSeconds = 1f;
        public static float PlaySeconds = 1f;
        /// <summary>Test hook: the next shown video fails to play (video error, no reward); cleared when used.</summary>
        public static bool FailNextVideo;

        public static readonly MediationAds MediationAdService = new MediationAds();

        public class MediationAds
        {
            public LGAbsRewardVideoAd CreateRewardVideoAd()
            {
                return new LGAbsRewardVideoAd();
            }
        }
    }

    /// <summary>One reward-video ad slot; the game sets the callbacks it wants.</summary>
    public class LGAbsRewardVideoAd : IDisposable
    {
        public Action OnRewardAdLoaded;
        public Action OnRewardAdCached;
        public Action<int, string> OnLoadError;
        public Action OnAdShow_Interaction;
        public Action<int, string> OnAdShowFail_Interaction;
        public Action OnAdClick_Interaction;
        public Action OnAdVideoDidSkip;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        public Action OnVideoComplete_Interaction;
        public Action OnVideoError_Interaction;
        public Action OnAdClose_Interaction;

        LGRewardVideoAdRequestParams request;
        bool ready;
        bool disposed;
        int loads;

        /// <summary>Starts loading; after LGSDKAd.LoadSeconds the ad is ready and loaded and cached are reported.</summary>
        public void LoadRewardAd(LGRewardVideoAdRequestParams requestParams)
        {
            if (disposed)
                return;
            request = requestParams;
            ready = false;
            int load = ++loads;
            SdkClock.After(LGSDKAd.LoadSeconds, () =>
            {
                if (disposed || load != loads)
                    return;
                ready = true;
                Report(OnRewardAdLoaded);
                Report(OnRewardAdCached);
            });
        }

        public bool IsReady()
        {
            return ready && !disposed;
        }

        /// <summary>Plays the ready ad; one that is not ready reports a show failure.</summary>
        public void ShowRewardAd()
        {
            if (!IsReady())
            {
                SdkClock.After(0f, () => OnAdShowFail_Interaction?.Invoke(-1, "ad not ready"));
                return;
            }
            ready = false;
            bool fail = LGSDKAd.FailNextVideo;
            LGSDKAd.FailNextVideo = false;
            LGRewardVideoAdRequestParams shown = request;
            SdkClock.After(0f, () =>
            {
                SetAppFocus(false);
                Report(OnAdShow_Interaction);
            });
            SdkClock.After(LGSDKAd.PlaySeconds, () =>
            {
                if (fail)
                    Report(OnVideoError_Interaction);
                else
                {
                    SdkClock.Run(() => OnRewardAdVerify_Interaction?.Invoke(true, shown?.rewardAmount ?? 0, shown?.rewardName));
                    Report(OnVideoComplete_Interaction);
                    Report(OnAdClose_Interaction);
                }
                SetAppFocus(true);
            });
        }

        public void Dispose()
        {
            disposed = true;
            ready = false;
        }

        static void Report(Action callback)
        {
            if (callback != null)
                SdkClock.Run(callback);
        }

        /// <summary>The full-screen ad takes the focus from the app and gives it back when it goes.</summary>
        static void SetAppFocus(bool focus)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
                if (go.activeInHierarchy)
                    go.SendMessage("OnApplicationFocus", focus);
        }
    }
}
