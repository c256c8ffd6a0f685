/*
 * Checks AdsManager against what UnityPlayer.currentActivity records. Each test gets a manager
 * initialized with one interstitial id and one rewarded-video id. It calls a show method, then
 * calls the manager's callback methods directly. It then reads back the recorded shows and the
 * bools passed to the result callback.
 */
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;
using TeltaNix.Bridge;
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest
{
    private readonly AdsManager ads = new GameObject("Ads").AddComponent<AdsManager>();
    /// <summary>
    /// Collects, in order, every bool the manager hands to the show callbacks.
    /// </summary>
    private readonly List<bool> results = new List<bool>();

    public AdsTests()
    {
        ads.data = ScriptableObject.CreateInstance<AdsData>();
        ads.data.appid = "app";
        ads.data.interstitial = new[] { "int-0" };
        ads.data.rewardedvideo = new[] { "rv-0" };
        ads.Initialize();
    }

    [Fact]
    public void InitializeSendsTheAdsDataAsJson()
    {
        JsonElement json = JsonDocument.Parse(UnityPlayer.currentActivity.adsJson).RootElement;
        Assert.Equal("app", json.GetProperty("appid").GetString());
        Assert.Equal("int-0", json.GetProperty("interstitial")[0].GetString());
        // No native ids are set, so the JSON carries native as null.
        Assert.Equal(JsonValueKind.Null, json.GetProperty("native").ValueKind);
        Assert.False(ads.NoAdsEnabled());
    }

    [Fact]
    public void BannerAndNativeShowAndHideAtTheirIndex()
    {
        ads.ShowBannerAd(1);
        Assert.True(ads.IsBannerAdShown(1));
        Assert.False(ads.IsBannerAdShown(0));
        ads.HideBannerAd(1);
        Assert.False(ads.IsBannerAdShown(1));
        ads.ShowNativeAd(2);
        Assert.Contains(2, UnityPlayer.currentActivity.natives);
        ads.HideNativeAd(2);
        Assert.Empty(UnityPlayer.currentActivity.natives);
        // No Java object reference is left open after the show and hide calls.
        Assert.Equal(0, AndroidJavaObject.openReferences);
    }

    [Fact]
    public void InterstitialReportsAClickOnceWhenDismissed()
    {
        // Trace: the first show is clicked and dismissed, giving true. The second dismiss has
        // nothing pending and adds nothing. The unclicked second show gives false, and the show
        // that fails to present gives false. The show passed 1 is neither recorded nor reported,
        // so three shows and three results remain.
        ads.ShowInterstitialAd(results.Add);
        ads.OnInterstitialAdClicked("");
        ads.OnInterstitialAdDismissed("");
        ads.OnInterstitialAdDismissed("");
        ads.ShowInterstitialAd(results.Add);
        ads.OnInterstitialAdDismissed("");
        ads.ShowInterstitialAd(results.Add);
        ads.OnInterstitialDidFailToPresentScreen("");
        ads.ShowInterstitialAd(results.Add, 1);
        ads.OnInterstitialAdDismissed("");
        Assert.Equal(new[] { "interstitial 0", "interstitial 0", "interstitial 0" }, UnityPlayer.currentActivity.shown);
        Assert.Equal(new[] { true, false, false }, results);
    }

    [Fact]
    public void RewardedVideoReportsTheReward()
    {
        // Only a reward gives true: clicked but unrewarded gives false, and the JSON form of the
        // dismiss reports rewarded true.
        ads.ShowRewardedVideoAd(results.Add);
        ads.OnRewardedVideoAdDidRewardUser("");
        ads.OnRewardedVideoAdDismissed("");
        ads.ShowRewardedVideoAd(results.Add);
        ads.OnRewardedVideoAdClicked("");
        ads.OnRewardedVideoAdDismissed("");
        ads.ShowRewardedVideoAd(results.Add);
        ads.OnAdsDismissed("{\"clicked\":true,\"rewarded\":true}");
        Assert.Equal(new[] { true, false, true }, results);
    }
}
