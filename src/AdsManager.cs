/*
 * Runs ad display and install tracking for an Android build through the MoPub and AppsFlyer
 * plugins, and keeps one instance reachable through _inst. Awake starts SDK initialization and
 * OnEnable subscribes handlers to the MoPubManager events. The SDK-initialized callback then calls
 * InitAds, which loads the ad plugins and requests the first interstitial and rewarded video.
 * After that the code is driven by SDK callbacks: load events set the flags that
 * ShowInterstitialAd and IsGetReward read, and dismissal, expiry and close events request the next
 * ad. Banner and interstitial calls do nothing while PurchaseManager.isNoAds is true, but the
 * rewarded video calls never check it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the instance that awoke most recently, and other scripts reach the public
    /// methods through it.
    /// </summary>
    public static AdsManager _inst;

    /// <summary>
    /// The banner, interstitial and rewarded video arrays are read at index 0 for every request, so
    /// only their first entry is ever requested. The whole arrays go to the plugin loaders in
    /// InitAds.
    /// </summary>
    private readonly string[] _bannerAdUnits = {"YOUR_BANNER_AD_UNIT_ID"};

    private readonly string[] _interstitialAdUnits = {"YOUR_INTERSTITIAL_AD_UNIT_ID"};

    private readonly string[] _rewardedVideoAdUnits = {"YOUR_REWARDED_VIDEO_AD_UNIT_ID"};

    private readonly string[] _rewardedRichMediaAdUnits = {"YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID"};

    /// <summary>
    /// This is false from the moment an interstitial request is sent until
    /// OnInterstitialLoadedEvent reports it ready, and ShowInterstitialAd shows an ad only when it
    /// is true. A failed load leaves it false. After a show it stays true until dismissal or expiry
    /// sends the next request.
    /// </summary>
    private bool isInterstitialLoaded;

    private void Awake()
    {
        _inst = this;

        // Initialization uses the first interstitial ad unit. Its completion callback,
        // OnSdkInitializedEvent, is what calls InitAds, so no ad is requested before the SDK
        // reports ready.
        var adUnit = _interstitialAdUnits[0];

        MoPubAndroid.InitializeSdk(adUnit);
    }

    /// <summary>
    /// Unity calls this after Awake, so the handlers are subscribed after InitializeSdk has already
    /// been called. OnDisable removes the same set of handlers, so disabling and re-enabling the
    /// component does not subscribe any handler twice.
    /// </summary>
    private void OnEnable()
    {
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent += OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent += OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent += OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent += OnConsentDialogShownEvent;

        MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    private void OnDisable()
    {
        // Remove event handlers
#pragma warning disable 618
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;
        MoPubManager.OnConsentStatusChangedEvent -= OnConsentStatusChangedEvent;
        MoPubManager.OnConsentDialogLoadedEvent -= OnConsentDialogLoadedEvent;
        MoPubManager.OnConsentDialogFailedEvent -= OnConsentDialogFailedEvent;
        MoPubManager.OnConsentDialogShownEvent -= OnConsentDialogShownEvent;
#pragma warning restore 618
        MoPubManager.OnAdLoadedEvent -= OnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= OnAdFailedEvent;
        MoPubManager.OnAdClickedEvent -= OnAdClickedEvent;
        MoPubManager.OnAdExpandedEvent -= OnAdExpandedEvent;
        MoPubManager.OnAdCollapsedEvent -= OnAdCollapsedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    // Use this for initialization
    private void Start()
    {
        // Sets up AppsFlyer tracking once at startup, separately from the MoPub setup in Awake.
        // init receives the dev key again together with a callback object name.
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    /// <summary>
    /// Plugins are loaded for all four ad unit arrays before any request is made, and the rewarded
    /// rich media units go through the rewarded video loader. After that, one interstitial and one
    /// rewarded video are requested.
    /// </summary>
    public void InitAds()
    {
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedRichMediaAdUnits);

        LoadInterstitialAd();

        LoadRewardVideo();
    }

    void Update()
    {
    }

    public void RequestBanner()
    {
        // When no-ads has been bought, the banner is never created, and SwitchBanner below returns
        // early as well.
        if (PurchaseManager.isNoAds) return;

        Debug.Log("requesting banner with AdUnit: " + _bannerAdUnits[0]);
        // Creates the banner for the first banner unit at the bottom center of the screen.
        // SwitchBanner later shows or hides this same unit.
        MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
    }

    public void SwitchBanner(bool on)
    {
        if (PurchaseManager.isNoAds) return;

        // Passing true shows the banner made by RequestBanner, and passing false hides it.
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], on);
    }

    public void LoadInterstitialAd()
    {
        Debug.Log("requesting interstitial with AdUnit: " + _interstitialAdUnits[0]);

        if (PurchaseManager.isNoAds) return;

        // The flag is cleared before the request, so a show call made before the load event
        // arrives takes the reload branch of ShowInterstitialAd.
        isInterstitialLoaded = false;
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0], string.Empty, string.Empty);
    }

    public void ShowInterstitialAd()
    {
        if (PurchaseManager.isNoAds) return;

        Debug.Log("显示插屏：" + isInterstitialLoaded);

        // Example: if the last load failed, the flag is still false, so this call sends a fresh
        // request and shows nothing. The caller has to call again after OnInterstitialLoadedEvent
        // fires.
        if (isInterstitialLoaded)
        {
            Debug.Log("显示插屏2：" + isInterstitialLoaded);
            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
        }
        else
        {
            Debug.Log("加载失败重新加载：" + isInterstitialLoaded);
            LoadInterstitialAd();
        }
    }

    public void LoadRewardVideo()
    {
        Debug.Log("requesting rewarded video with AdUnit: " + _rewardedVideoAdUnits[0]);
        // Unlike the banner and interstitial paths, this request is not gated by
        // PurchaseManager.isNoAds.
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, null, null, 99999d, 99999d, null);
    }

    public void ShowRewardVideo()
    {
        Debug.Log("显示激励视频："+ MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]));

        // When no video is ready, the call does nothing and no reload is started here. Callers can
        // check IsRewardVideoLoaded first.
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]))
        {
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0], null);
        }
    }

    public bool IsRewardVideoLoaded()
    {
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    /// <summary>
    /// Turns true on OnRewardedVideoReceivedRewardEvent and back to false on the next
    /// OnRewardedVideoLoadedEvent. Closing a video requests the next one, so a caller must read
    /// IsGetReward after the reward arrives and before that next load completes, or the result is
    /// lost.
    /// </summary>
    bool isGetReward = false;
    public bool IsGetReward()
    {
        return isGetReward;
    }

    private void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("OnSdkInitializedEvent: " + adUnitId);
        InitAds();
    }

    private void OnConsentStatusChangedEvent(MoPubBase.Consent.Status oldStatus, MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        Debug.Log("OnConsetStatusChangedEvent: old=" + oldStatus + " new=" + newStatus + " personalInfoOk=" + canCollectPersonalInfo);
    }

    private void OnConsentDialogLoadedEvent()
    {
        Debug.Log("OnConsentDialogLoadedEvent: dialog loaded");
    }

    private void OnConsentDialogFailedEvent(string err)
    {
        Debug.Log("OnConsentDialogFailedEvent: " + err);
    }

    private void OnConsentDialogShownEvent()
    {
        Debug.Log("OnConsentDialogShownEvent: dialog shown");
    }

    private void OnAdLoadedEvent(string adUnitId, float height)
    {
        Debug.Log("OnAdLoadedEvent: " + adUnitId + " height: " + height);
    }

    private void OnAdFailedEvent(string adUnitId, string error)
    {
        Debug.Log("OnAdFailedEvent: " + adUnitId + " error: " + error);
    }

    private void OnAdClickedEvent(string adUnitId)
    {
        Debug.Log("OnAdClickedEvent: " + adUnitId);
    }

    private void OnAdExpandedEvent(string adUnitId)
    {
        Debug.Log("OnAdExpandedEvent: " + adUnitId);
    }

    private void OnAdCollapsedEvent(string adUnitId)
    {
        Debug.Log("OnAdCollapsedEvent: " + adUnitId);
    }

    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
        // Only this handler sets the flag to true, and LoadInterstitialAd is the only place that
        // clears it.
        isInterstitialLoaded = true;
    }

    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        // A failed load is not retried here. The retry comes from the next ShowInterstitialAd
        // call, which finds the flag false.
        Debug.Log("OnInterstitialFailedEvent: " + adUnitId + " error: " + error);
    }

    private void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
    }

    private void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
    }

    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);
        // Requesting right after dismissal clears the ready flag, so it does not stay true for an
        // ad that has already been shown.
        LoadInterstitialAd();
    }

    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
        // An expired interstitial is replaced by a new request, which also clears the ready flag
        // until the new ad loads.
        LoadInterstitialAd();
    }

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        // Resets the reward result for the newly loaded video. See isGetReward for the timing this
        // imposes on callers.
        isGetReward = false;
        Debug.Log("OnRewardedVideoLoadedEvent: " + adUnitId);
    }

    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        // A load failure only gets logged, and no new request is made from this handler.
        Debug.Log("OnRewardedVideoFailedEvent: " + adUnitId + " error: " + error);
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
        // An expired video is replaced at once, so HasRewardedVideo stays false until the new load
        // completes.
        LoadRewardVideo();
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
    }

    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        Debug.Log("OnRewardedVideoFailedToPlayEvent: " + adUnitId + " error: " + error);
        // Retries when playback fails. A load failure is just logged and doesn't request
        // again.
        LoadRewardVideo();
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        // The label and amount are logged but not stored, so callers only learn whether a reward
        // arrived.
        isGetReward = true;
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);
    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        // The next rewarded video is requested as soon as this one closes. Its load event will
        // reset isGetReward.
        LoadRewardVideo();

        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
}
