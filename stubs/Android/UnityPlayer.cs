// Stand-in for the game's Android activity, the ad host (not rebuilt): it keeps what AdsManager
// tells it and answers from that. No ad is shown and nothing is ever bought; the host's reports come
// back through AdsManager's On... methods, which the tests call as the host would.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player {
    public class UnityPlayer {
        public static AdsActivity currentActivity = new AdsActivity();
        static UnityPlayer() { Engine.Resetting += () => currentActivity = new AdsActivity(); }
    }

    public class AdsActivity {
        public class Units {
            public string[] interstitial;
            public string[] rewardedvideo;
        }

        public string adsJson;
        /// <summary>Nothing is bought here: only a test's own call sets it.</summary>
        public bool noAds;
        public readonly HashSet<int> banners = new HashSet<int>();
        public readonly HashSet<int> natives = new HashSet<int>();
        public readonly List<string> shown = new List<string>();
        Units units = new Units();

        public void initAds(string json) { adsJson = json; units = JsonUtility.FromJson<Units>(json); }
        public bool isNoAdsEnabled() { return noAds; }
        public void showBannerAd(int index) { banners.Add(index); }
        public void hideBannerAd(int index) { banners.Remove(index); }
        public bool isBannerAdShown(int index) { return banners.Contains(index); }
        public void showNativeAd(int index) { natives.Add(index); }
        public void hideNativeAd(int index) { natives.Remove(index); }
        public bool isInterstitialAdReady(int index) { return Listed(units.interstitial, index); }
        public void showInterstitialAd(int index) { shown.Add("interstitial " + index); }
        public bool isRewardedVideoAdReady(int index) { return Listed(units.rewardedvideo, index); }
        public void showRewardedVideoAd(int index) { shown.Add("rewardedvideo " + index); }

        static bool Listed(string[] list, int index) { return list != null && index >= 0 && index < list.Length && !string.IsNullOrEmpty(list[index]); }
    }
}
