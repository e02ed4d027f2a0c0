// Stand-in for the MoPub ad SDK (an ad service, not rebuilt): every call logs itself, and the
// SDK's callbacks are raised on the next frame by a MoPubManager behaviour put into the scene on
// first use. A request for a unit whose plugins were loaded loads; any other fails.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition
    {
        BottomCenter
    }

    public static class Consent
    {
        public enum Status
        {
            Unknown
        }
    }
}

public class MoPubAndroid : MoPubBase
{
    static readonly HashSet<string> bannerUnits = new HashSet<string>();
    static readonly HashSet<string> interstitialUnits = new HashSet<string>();
    static readonly HashSet<string> rewardedUnits = new HashSet<string>();
    static readonly HashSet<string> loadedInterstitials = new HashSet<string>();
    static readonly HashSet<string> loadedVideos = new HashSet<string>();

    static void Log(string call) => Debug.Log("MoPub " + call);

    public static void InitializeSdk(string adUnitId)
    {
        Log("InitializeSdk " + adUnitId);
        // Initialization always reports success on the next frame here, whatever the id, while the
        // real SDK contacts the ad service.
        MoPubManager.Later(() => MoPubManager.OnSdkInitalizedEvent?.Invoke(adUnitId));
    }

    public static void LoadBannerPluginsForAdUnits(string[] adUnitIds) => LoadPlugins("Banner", bannerUnits, adUnitIds);
    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds) => LoadPlugins("Interstitial", interstitialUnits, adUnitIds);
    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds) => LoadPlugins("RewardedVideo", rewardedUnits, adUnitIds);

    static void LoadPlugins(string kind, HashSet<string> units, string[] adUnitIds)
    {
        Log("Load" + kind + "PluginsForAdUnits " + string.Join(" ", adUnitIds));
        units.UnionWith(adUnitIds);
    }

    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Log("CreateBanner " + adUnitId + " " + position);
        if (bannerUnits.Contains(adUnitId))
        {
            // The banner height is always 50 here, while the real SDK reports the loaded ad's
            // height.
            MoPubManager.Later(() => MoPubManager.OnAdLoadedEvent?.Invoke(adUnitId, 50));
        }
        else
        {
            MoPubManager.Later(() => MoPubManager.OnAdFailedEvent?.Invoke(adUnitId, "no plugins loaded"));
        }
    }

    /// <summary>
    /// Only logs; the real SDK shows or hides the banner.
    /// </summary>
    public static void ShowBanner(string adUnitId, bool shouldShow) => Log("ShowBanner " + adUnitId + " " + shouldShow);

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords)
    {
        Log("RequestInterstitialAd " + adUnitId);
        if (interstitialUnits.Contains(adUnitId))
        {
            MoPubManager.Later(() => { loadedInterstitials.Add(adUnitId); MoPubManager.OnInterstitialLoadedEvent?.Invoke(adUnitId); });
        }
        else
        {
            MoPubManager.Later(() => MoPubManager.OnInterstitialFailedEvent?.Invoke(adUnitId, "no plugins loaded"));
        }
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        Log("ShowInterstitialAd " + adUnitId);
        if (loadedInterstitials.Remove(adUnitId))
        {
            // Shown and dismissed both fire on the same next frame, as if the user closed the ad
            // at once, while the real SDK dismisses only when the user closes it.
            MoPubManager.Later(() => MoPubManager.OnInterstitialShownEvent?.Invoke(adUnitId));
            MoPubManager.Later(() => MoPubManager.OnInterstitialDismissedEvent?.Invoke(adUnitId));
        }
        else
        {
            MoPubManager.Later(() => MoPubManager.OnInterstitialFailedEvent?.Invoke(adUnitId, "not loaded"));
        }
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings, string keywords, string userDataKeywords, double latitude, double longitude, string customerId)
    {
        Log("RequestRewardedVideo " + adUnitId);
        if (rewardedUnits.Contains(adUnitId))
        {
            MoPubManager.Later(() => { loadedVideos.Add(adUnitId); MoPubManager.OnRewardedVideoLoadedEvent?.Invoke(adUnitId); });
        }
        else
        {
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoFailedEvent?.Invoke(adUnitId, "no plugins loaded"));
        }
    }

    // Loaded and not yet shown.
    public static bool HasRewardedVideo(string adUnitId) => loadedVideos.Contains(adUnitId);

    public static void ShowRewardedVideo(string adUnitId, string customData)
    {
        Log("ShowRewardedVideo " + adUnitId);
        if (loadedVideos.Remove(adUnitId))
        {
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoShownEvent?.Invoke(adUnitId));
            // The reward's label and amount are always "reward" and 1 here, while the real SDK
            // gives those set for the ad unit.
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "reward", 1));
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoClosedEvent?.Invoke(adUnitId));
        }
        else
        {
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, "not loaded"));
        }
    }

    // The SDK drops a loaded ad that waits too long; this makes the unit's loaded ad expire now.
    public static void Expire(string adUnitId)
    {
        if (loadedInterstitials.Remove(adUnitId))
        {
            MoPubManager.Later(() => MoPubManager.OnInterstitialExpiredEvent?.Invoke(adUnitId));
        }
        if (loadedVideos.Remove(adUnitId))
        {
            MoPubManager.Later(() => MoPubManager.OnRewardedVideoExpiredEvent?.Invoke(adUnitId));
        }
    }

    internal static void Reset()
    {
        foreach (var set in new[] { bannerUnits, interstitialUnits, rewardedUnits, loadedInterstitials, loadedVideos })
        {
            set.Clear();
        }
        MoPubManager.Reset();
    }
}

public class MoPubManager : MonoBehaviour
{
    /// <summary>
    /// Plain static delegate fields here, so assigning one replaces any earlier handler; in MoPub's
    /// plugin these are events.
    /// </summary>
    public static Action<string> OnSdkInitalizedEvent;
    public static Action<MoPubBase.Consent.Status, MoPubBase.Consent.Status, bool> OnConsentStatusChangedEvent;
    public static Action OnConsentDialogLoadedEvent;
    public static Action<string> OnConsentDialogFailedEvent;
    public static Action OnConsentDialogShownEvent;

    public static Action<string, float> OnAdLoadedEvent;
    public static Action<string, string> OnAdFailedEvent;
    public static Action<string> OnAdClickedEvent;
    public static Action<string> OnAdExpandedEvent;
    public static Action<string> OnAdCollapsedEvent;

    public static Action<string> OnInterstitialLoadedEvent;
    public static Action<string, string> OnInterstitialFailedEvent;
    public static Action<string> OnInterstitialShownEvent;
    public static Action<string> OnInterstitialClickedEvent;
    public static Action<string> OnInterstitialDismissedEvent;
    public static Action<string> OnInterstitialExpiredEvent;

    public static Action<string> OnRewardedVideoLoadedEvent;
    public static Action<string, string> OnRewardedVideoFailedEvent;
    public static Action<string> OnRewardedVideoExpiredEvent;
    public static Action<string> OnRewardedVideoShownEvent;
    public static Action<string> OnRewardedVideoClickedEvent;
    public static Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static Action<string> OnRewardedVideoClosedEvent;
    public static Action<string> OnRewardedVideoLeavingApplicationEvent;

    static readonly List<Action> queue = new List<Action>();
    static MoPubManager instance;

    // Queues a callback for the next frame; callbacks queued while raising wait a frame more.
    internal static void Later(Action callback)
    {
        if (!instance)
        {
            instance = new GameObject("MoPubManager").AddComponent<MoPubManager>();
        }
        queue.Add(callback);
    }

    void Update()
    {
        Action[] now = queue.ToArray();
        queue.Clear();
        Array.ForEach(now, callback => callback());
    }

    internal static void Reset()
    {
        queue.Clear();
        instance = null;
    }
}
