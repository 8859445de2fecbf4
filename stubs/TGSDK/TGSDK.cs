// Stand-in for the TGSDK ad SDK, written for this project. No ad network is reached: initialising and
// preloading succeed at once, a banner scene only logs its banner, and any other scene's ad "plays" at
// once and pays its reward. Callbacks are invoked only when set.
using System;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback;
        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> InterstitialLoadedCallback;
        public static Action<string> InterstitialVideoLoadedCallback;
        public static Action<string> AwardVideoLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;
        public static Action<string, string> AdClickCallback;
        public static Action<string> AdRewardSuccessCallback;

        private static bool initialized;
        private static TGPayingUser payingUser;
        private static string payingCurrency;
        private static float payingCurrentAmount;
        private static float payingTotalAmount;
        private static string gdprConsentStatus = "";
        private static string ageRestrictedUser = "";
        private static string bannerScene;
        private static string bannerDescription;

        public static void SetDebugModel(bool debug)
        {
            // Nothing to debug: no ad network is reached.
        }

        public static void TagPayingUser(TGPayingUser user, string currency, float currentAmount, float totalAmount)
        {
            payingUser = user;
            payingCurrency = currency;
            payingCurrentAmount = currentAmount;
            payingTotalAmount = totalAmount;
        }

        public static string GetUserGDPRConsentStatus()
        {
            return gdprConsentStatus;
        }

        public static void SetUserGDPRConsentStatus(string status)
        {
            gdprConsentStatus = status;
        }

        public static string GetIsAgeRestrictedUser()
        {
            return ageRestrictedUser;
        }

        public static void SetIsAgeRestrictedUser(string status)
        {
            ageRestrictedUser = status;
        }

        // Makes scene a banner scene: showing it shows this banner.
        public static void SetBannerConfig(string scene, string type, float x, float y, float width, float height, int interval)
        {
            bannerScene = scene;
            bannerDescription = type + " at (" + x + ", " + y + ") size " + width + "x" + height + ", refreshed every " + interval + " s";
        }

        public static void Initialize(string appId)
        {
            initialized = true;
            if (SDKInitFinishedCallback != null)
            {
                SDKInitFinishedCallback("TGSDK stand-in initialised for " + appId);
            }
        }

        public static void PreloadAd()
        {
            if (PreloadAdSuccessCallback != null)
            {
                PreloadAdSuccessCallback("preloaded");
            }
        }

        public static bool CouldShowAd(string scene)
        {
            return initialized;
        }

        public static void ShowAd(string scene)
        {
            if (!initialized)
            {
                if (AdShowFailedCallback != null)
                {
                    AdShowFailedCallback(scene, "not shown", "TGSDK is not initialised");
                }
                return;
            }
            if (scene == bannerScene)
            {
                Debug.Log("TGSDK: banner " + bannerDescription + " shown for scene " + scene);
                if (AdShowSuccessCallback != null)
                {
                    AdShowSuccessCallback(scene, "banner");
                }
                return;
            }
            if (AdShowSuccessCallback != null)
            {
                AdShowSuccessCallback(scene, "ad");
            }
            if (AdRewardSuccessCallback != null)
            {
                AdRewardSuccessCallback(scene);
            }
            if (AdCloseCallback != null)
            {
                AdCloseCallback(scene, "ad", true);
            }
        }

        public static void ShowTestView(string scene)
        {
            Debug.Log("TGSDK: would show the test view for scene " + scene);
        }

        public static void CloseBanner(string scene)
        {
            Debug.Log("TGSDK: would close the banner of scene " + scene);
        }
    }
}
