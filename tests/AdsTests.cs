/*
 * Exercises the ad manager in a built game scene and checks it through the log lines the SDK
 * wrappers write and through the manager's own loaded and reward flags. Each test starts the game
 * with the shipped levels, then runs frames so that queued callbacks arrive: loads, dismissals,
 * expiries and rewards. Counting log lines shows how many requests and shows took place. Other
 * tests cover the no-ads purchase flag, the analytics events sent for ad views, the cooldown
 * between win interstitials and the reminder the notification manager schedules.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Reads the singleton on each use, so it always refers to the manager of the scene the current
    /// test built.
    /// </summary>
    static AdsManager Ads => AdsManager._inst;

    /// <summary>
    /// The text is escaped so that dots, parentheses and quotes match literally; occurrences are
    /// counted across the whole log, e.g. three RequestInterstitialAd lines give 3.
    /// </summary>
    int Count(string text) => Regex.Matches(Log, Regex.Escape(text)).Count;

    [Fact]
    public void SdkStartLoadsThePluginsThenAnInterstitialAndARewardedVideo()
    {
        StartGame();
        // Initialisation is logged during the first frame, before the plugin loads and the first
        // interstitial load, which need the two frames below.
        Assert.Contains("MoPub InitializeSdk YOUR_INTERSTITIAL_AD_UNIT_ID", Log);

        Host.Frames(2);

        Assert.Contains("MoPub LoadBannerPluginsForAdUnits YOUR_BANNER_AD_UNIT_ID", Log);
        Assert.Contains("MoPub LoadRewardedVideoPluginsForAdUnits YOUR_REWARDED_RICH_MEDIA_AD_UNIT_ID", Log);
        Assert.Contains("OnInterstitialLoadedEvent: YOUR_INTERSTITIAL_AD_UNIT_ID", Log);
        Assert.True(Ads.IsRewardVideoLoaded());
    }

    [Fact]
    public void InterstitialShowsWhenLoadedElseRequestsAndIsRequestedAgainAfterDismissal()
    {
        StartGame();
        Ads.ShowInterstitialAd();
        // Start has already requested one interstitial. Showing before it has loaded requests
        // again instead of showing, so the count is 2 here.
        Assert.Equal(2, Count("MoPub RequestInterstitialAd"));
        Host.Frames(2);

        Ads.ShowInterstitialAd();
        Host.Frames(2);

        // Only the second call shows. Its dismissal brings a third request, and each of the three
        // requests ends in a loaded event.
        Assert.Equal(1, Count("MoPub ShowInterstitialAd"));
        Assert.Contains("OnInterstitialDismissedEvent", Log);
        Assert.Equal(3, Count("MoPub RequestInterstitialAd"));
        Assert.Equal(3, Count("OnInterstitialLoadedEvent"));
    }

    [Fact]
    public void ExpiredInterstitialAndRewardedVideoAreRequestedAgain()
    {
        StartGame();
        Host.Frames(2);

        // If the expiries did not trigger new requests within the two frames, the show below would
        // find nothing loaded and the rewarded flag would be false.
        MoPubAndroid.Expire("YOUR_INTERSTITIAL_AD_UNIT_ID");
        MoPubAndroid.Expire("YOUR_REWARDED_VIDEO_AD_UNIT_ID");
        Host.Frames(2);
        Ads.ShowInterstitialAd();
        Host.Frames(1);

        Assert.Contains("OnInterstitialShownEvent", Log);
        Assert.True(Ads.IsRewardVideoLoaded());
    }

    [Fact]
    public void BannerIsCreatedAtTheBottomCentreAndSwitched()
    {
        StartGame();
        Host.Frames(1);

        // The banner is created at the bottom centre, SwitchBanner(false) reaches ShowBanner as
        // False, and the loaded event arrives a frame later.
        Ads.RequestBanner();
        Ads.SwitchBanner(false);
        Host.Frames(1);

        Assert.Contains("MoPub CreateBanner YOUR_BANNER_AD_UNIT_ID BottomCenter", Log);
        Assert.Contains("MoPub ShowBanner YOUR_BANNER_AD_UNIT_ID False", Log);
        Assert.Contains("OnAdLoadedEvent: YOUR_BANNER_AD_UNIT_ID", Log);
    }

    [Fact]
    public void RewardedVideoPlaysWhenLoadedAndTheRewardHoldsUntilTheNextLoad()
    {
        StartGame();
        // Before the video has loaded, nothing is shown.
        Ads.ShowRewardVideo();
        Assert.DoesNotContain("MoPub ShowRewardedVideo", Log);
        Host.Frames(2);
        Assert.True(Ads.IsRewardVideoLoaded());

        Ads.ShowRewardVideo();
        // Showing clears the loaded flag at once. The reward flag is up one frame later and is
        // down again in the next frame, by which time a new video has loaded.
        Assert.False(Ads.IsRewardVideoLoaded());
        Host.Frames(1);
        Assert.True(Ads.IsGetReward());
        Host.Frames(1);

        Assert.False(Ads.IsGetReward());
        Assert.True(Ads.IsRewardVideoLoaded());
    }

    [Fact]
    public void NoAdsBoughtStopsBannerAndInterstitialsButNotRewardedVideos()
    {
        // Set before StartGame so the manager sees it from the start; SceneTest.Dispose sets it
        // back to false for the other tests.
        PurchaseManager.isNoAds = true;
        StartGame();
        Host.Frames(2);

        Ads.RequestBanner();
        Ads.ShowInterstitialAd();
        Ads.ShowRewardVideo();

        // With no ads bought, not even a request is logged for the interstitial, while the
        // rewarded video that loaded during the two frames still shows.
        Assert.DoesNotContain("MoPub CreateBanner", Log);
        Assert.DoesNotContain("MoPub RequestInterstitialAd", Log);
        Assert.Contains("MoPub ShowRewardedVideo", Log);
    }

    [Fact]
    public void AppsFlyerStartsAndAdViewsAreReportedAsPurchases()
    {
        StartGame();

        // Each ad type is reported as an af_purchase event keyed by its enum name with value 1.
        Game.SendMessageToAppsFlyer(Game_Manager.AppsFlyerType.InterstitialAd);
        Game.SendMessageToAppsFlyer(Game_Manager.AppsFlyerType.RewardVideo);

        Assert.Contains("AppsFlyer setAppsFlyerKey YOUR_APPSFLYER_DEV_KEY", Log);
        Assert.Contains("AppsFlyer init YOUR_APPSFLYER_DEV_KEY AppsFlyerTrackerCallbacks", Log);
        Assert.Contains("AppsFlyer trackRichEvent af_purchase af_InterstitialAd=1", Log);
        Assert.Contains("AppsFlyer trackRichEvent af_purchase af_RewardVideo=1", Log);
    }

    [Fact]
    public void WinShowsAnInterstitialOnlyOnceAdsCDTimeHasPassed()
    {
        StartGame();
        Play();
        KnockAll();
        // 240 frames cover the whole win sequence up to the next level.
        Host.Frames(240);
        Assert.Equal(1, Count("MoPub ShowInterstitialAd"));
        Assert.Equal(1, Count("af_InterstitialAd=1"));

        // A second win straight away shows nothing, because the cooldown started by the first show
        // is still running.
        KnockAll();
        Host.Frames(240);
        Assert.Equal(1, Count("MoPub ShowInterstitialAd"));

        // 1200 idle frames let the cooldown pass, so the next win shows again.
        Host.Frames(1200);
        KnockAll();
        Host.Frames(240);
        Assert.Equal(2, Count("MoPub ShowInterstitialAd"));
    }

    [Fact]
    public void NotificationIsScheduledFromTheHourAndMinute()
    {
        StartGame();

        // Both calls give 9:30:15. The logged delay is 9*3600 + 30*60 = 34200, so the seconds are
        // dropped, and both calls log the same line.
        LocalNotificationManager._inst.SetNotificationMessage("Come back", 9, 30, 15, true);
        LocalNotificationManager._inst.NotificationMessage("Come back", new DateTime(2026, 12, 13, 9, 30, 15), true);

        Assert.Equal(2, Count("MainActivity.test()\ncallAndroid:::\nAndroidJavaObject block.ballz.bounce.tap.games.MainActivity.setReminder(true, 34200, \"Shoot balls!\", \"Come back\")"));
    }
}
