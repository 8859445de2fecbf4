/*
 * Lazily created singleton around the TGSDK ad SDK. Init sets the finish callback and then calls
 * Initialize. When the SDK reports ready, the callback sets the consent flags, preloads ads and
 * configures a banner on the first scene ID. PreloadAd registers logging callbacks and retries
 * whenever a preload fails, while ShowAD rotates through scene IDs from index 1 upward and leaves
 * index 0 to the banner methods.
 */
using System;
using UnityEngine;
using Together;

public class AdsManager
{
    private static AdsManager _instance;
    /// <summary>
    /// The instance is created on first access, with no locking.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdsManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// This is the next scene ShowAD tries; it cycles over 1 to scenes.Length-1 and never reaches
    /// 0, which the banner uses.
    /// </summary>
    private int sceneIndex = 1;
    private string[] sceneNames = { "1", "2" };
    private string[] scenes = { "YOUR_TGSDK_SCENE_ID_0", "YOUR_TGSDK_SCENE_ID_1", "YOUR_TGSDK_SCENE_ID_2", "YOUR_TGSDK_SCENE_ID_3", "YOUR_TGSDK_SCENE_ID_4", "YOUR_TGSDK_SCENE_ID_5", "YOUR_TGSDK_SCENE_ID_6", "YOUR_TGSDK_SCENE_ID_7", "YOUR_TGSDK_SCENE_ID_8", "YOUR_TGSDK_SCENE_ID_9", "YOUR_TGSDK_SCENE_ID_10" };

    public void Init()
    {
        TGSDK.SetDebugModel(false);
        // The callback is assigned before Initialize so it is in place when the SDK finishes.
        TGSDK.SDKInitFinishedCallback = (string msg) => {
            TGSDK.TagPayingUser(TGPayingUser.TGMediumPaymentUser, "CNY", 0f, 0f);
            Debug.Log("TGSDK GetUserGDPRConsentStatus = " + TGSDK.GetUserGDPRConsentStatus());
            TGSDK.SetUserGDPRConsentStatus("yes");
            Debug.Log("TGSDK GetIsAgeRestrictedUser = " + TGSDK.GetIsAgeRestrictedUser());
            TGSDK.SetIsAgeRestrictedUser("no");
            PreloadAd();
            // The banner height is 12.3% of the screen height, so 1920 px gives about 236 px, and
            // the banner spans the full display width.
            float height = Screen.height * 0.123f;
            TGSDK.SetBannerConfig(scenes[0], "TGBannerNormal", 0f, height, Display.main.systemWidth, height, 10);
        };
        TGSDK.Initialize("YOUR_TGSDK_APP_ID");
    }

    private void RefreshSceneId()
    {
        if (scenes != null && scenes.Length > 0)
        {

        }
    }

    public void PreloadAd()
    {
        TGSDK.PreloadAdSuccessCallback = (string msg) => {
        };

        TGSDK.PreloadAdFailedCallback = (string msg) =>
        {
            // A failed preload starts another preload at once, with no retry limit.
            TGSDK.PreloadAd();
            Debug.Log("PreloadAdFailedCallback : " + msg);
        };

        TGSDK.InterstitialLoadedCallback = (string msg) =>
        {
            Debug.Log("InterstitialLoadedCallback : " + msg);
        };

        TGSDK.InterstitialVideoLoadedCallback = (string msg) =>
        {
            Debug.Log("InterstitialVideoLoadedCallback : " + msg);
        };

        TGSDK.AwardVideoLoadedCallback = (string msg) =>
        {
            Debug.Log("AwardVideoLoadedCallback : " + msg);
        };

        TGSDK.AdShowSuccessCallback = (string scene, string msg) => {
            Debug.Log("AdShow : " + scene + " SuccessCallback : " + msg);
        };

        TGSDK.AdShowFailedCallback = (string scene, string msg, string err) => {
            Debug.Log("AdShow : " + scene + " FailedCallback : " + msg + ", " + err);
        };

        TGSDK.AdCloseCallback = (string scene, string msg, bool award) => {
            Debug.Log("AdClose : " + scene + " Callback : " + msg + " Award : " + award);
        };

        TGSDK.AdClickCallback = (string scene, string msg) => {
            Debug.Log("AdClick : " + scene + " Callback : " + msg);
        };

        TGSDK.PreloadAd();
    }

    public void ShowAD(int m_sceneIndex = 1, Action action = null)
    {
        Debug.Log("ShowAD");
        // This callback is replaced on every call, so only the action passed to the latest ShowAD
        // runs when a reward is granted.
        TGSDK.AdRewardSuccessCallback = (string msg) => {
            Debug.Log("Nomi: AdRewardSuccessCallback : " + msg);
            if(action != null)
            {
                action.Invoke();
            }
        };

        string scene = scenes[sceneIndex];
        if (TGSDK.CouldShowAd(scene))
        {
            TGSDK.ShowAd(scene);
            // After an ad is shown the index advances and wraps from the last ID back to 1, so 10
            // goes to 1.
            if (sceneIndex < scenes.Length - 1)
            {
                sceneIndex++;
            }
            else
            {
                sceneIndex = 1;
            }
        }
        else
        {
            // If the current scene cannot show, the next one is tried once, and the log still
            // names the scene that could not show.
            if (sceneIndex < scenes.Length - 1)
            {
                sceneIndex++;
            }
            else
            {
                sceneIndex = 1;
            }
            if (TGSDK.CouldShowAd(scenes[sceneIndex]))
            {
                TGSDK.ShowAd(scenes[sceneIndex]);
            }
            Debug.Log("Nomi: Ad Scene " + scene + " could not to show");
        }
    }

    public void ShowBanner(int sceneIndex = 0)
    {
        // The banner uses index 0 by default, matching the ID configured in Init and closed by
        // CloseBanner.
        string scene = scenes[sceneIndex];
        if (TGSDK.CouldShowAd(scene))
        {
            TGSDK.ShowAd(scene);
        }
        else
        {
            Debug.Log("Nomi: Ad Scene " + scene + " could not to show");
        }
    }

    public void ShowTestView()
    {
        string scene = scenes[sceneIndex];
        TGSDK.ShowTestView(scene);
    }

    public void CloseBanner()
    {
        string scene = scenes[0];
        TGSDK.CloseBanner(scene);
    }
}
