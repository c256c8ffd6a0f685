/*
 * Connects Unity code to ad functions on the Android activity. Each public method looks up
 * UnityPlayer.currentActivity through JNI and calls a Java method by name, passing an ad slot
 * index. Initialize sends the AdsData asset as JSON. The interstitial and rewarded Show methods
 * store one shared completion callback and reset the click and reward flags. The On... handlers,
 * which take a string message, then update those flags and fire the callback when the ad is
 * dismissed or fails, and most of them clear the callback afterward.
 */
using System;
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Bridge {
    [CreateAssetMenu(menuName = "TeltaNix/AdsData")]
    public class AdsData : ScriptableObject {
        public string appid;
        public string[] banner;
        public string[] interstitial;
        public string[] rewardedvideo;
        public string[] native;
    }

    [Serializable]
    public class AdsResult {
        public bool clicked;
        public bool rewarded;
    }

    public class AdsManager : Singleton<AdsManager> {

        /// <summary>
        /// Must be assigned before Initialize, which serializes it to JSON.
        /// </summary>
        public AdsData data;
        /// <summary>
        /// Single pending completion handler shared by interstitial and rewarded ads. A second Show
        /// call before dismissal replaces the first handler, which is then never called.
        /// </summary>
        Action<bool> callback;

        /// <summary>
        /// Set by the reward and click handlers and reset by the Show methods, so each ad starts
        /// from false.
        /// </summary>
        bool rewardPlayer;
        bool adsClicked;

        public void Initialize() {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    androidCurrentActivity.Call("initAds", JsonUtility.ToJson(data));
                }
            }
        }

        public bool NoAdsEnabled() {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    return androidCurrentActivity.Call<bool>("isNoAdsEnabled");
                }
            }
            // When no activity can be reached, reports ads as disabled.
            return true;
        }

        public void ShowBannerAd(int index = 0) {
            // NoAds returns false, so this hide-instead path is not reached.
            if (NoAds()) {
                HideBannerAd(index);
                return;
            }
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    androidCurrentActivity.Call("showBannerAd", index);
                }
            }
        }

        public void HideBannerAd(int index = 0) {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    androidCurrentActivity.Call("hideBannerAd", index);
                }
            }
        }

        public bool IsBannerAdShown(int index = 0) {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    return androidCurrentActivity.Call<bool>("isBannerAdShown", index);
                }
            }
            // Falls back to false when the activity is unavailable.
            return false;
        }

        public bool IsInterstitialAdReady(int index = 0) {
            if (NoAds())
                return false;

            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    return androidCurrentActivity.Call<bool>("isInterstitialAdReady", index);
                }
            }
            return false;
        }

        /// <summary>
        /// If no interstitial is ready, the callback is not stored and is never invoked, so callers
        /// must handle that case themselves. Otherwise it later receives true only if the ad was
        /// clicked (through OnInterstitialAdDismissed), or false if presenting failed.
        /// </summary>
        public void ShowInterstitialAd(Action<bool> callback, int index = 0) {
            if (IsInterstitialAdReady(index)) {
                this.callback = callback;
                // Cleared before showing so that a click from an earlier ad cannot carry over.
                adsClicked = false;

                using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (androidJavaClass != null) {
                    using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                    if (androidCurrentActivity != null) {
                        androidCurrentActivity.Call("showInterstitialAd", index);
                    }
                }
            }
        }

        public bool IsRewardedVideoAdReady(int index = 0) {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    return androidCurrentActivity.Call<bool>("isRewardedVideoAdReady", index);
                }
            }
            return false;
        }

        /// <summary>
        /// Not gated by NoAds, unlike interstitials. When an ad is ready, the callback later gets
        /// whether the user earned the reward. When none is ready, the callback is never called.
        /// </summary>
        public void ShowRewardedVideoAd(Action<bool> callback, int index = 0) {
            if (IsRewardedVideoAdReady(index)) {

                this.callback = callback;
                // Example: Show resets this to false, OnRewardedVideoAdDidRewardUser sets it true,
                // then OnRewardedVideoAdDismissed calls callback(true). A dismissal with no reward
                // event yields callback(false).
                rewardPlayer = false;
                adsClicked = false;

                using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (androidJavaClass != null) {
                    using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                    if (androidCurrentActivity != null) {
                        androidCurrentActivity.Call("showRewardedVideoAd", index);
                    }
                }
            }
        }

        public void ShowNativeAd(int index = 0) {
            if (NoAds()) {
                HideNativeAd(index);
                return;
            }

            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    androidCurrentActivity.Call("showNativeAd", index);
                }
            }
        }

        public void HideNativeAd(int index = 0) {
            using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (androidJavaClass != null) {
                using AndroidJavaObject androidCurrentActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                if (androidCurrentActivity != null) {
                    androidCurrentActivity.Call("hideNativeAd", index);
                }
            }
        }

        bool NoAds() {
            return false;
        }

        // AD Callback below

        public void OnInterstitialDidFailToPresentScreen(string message) {
            // The message argument is not used; the pending callback receives false.
            Debug.LogError("In Unity, receive interstitialDidFailToPresentScreen...");
            if (callback != null) {
                callback(false);
            }
            // Cleared so later dismissal events cannot call the same handler again.
            callback = null;
        }

        public void OnInterstitialAdClicked(string message) {
            adsClicked = true;
        }

        public void OnInterstitialAdDismissed(string message) {
            if (callback != null) {
                // Reports whether a click was seen since ShowInterstitialAd reset adsClicked.
                callback(adsClicked);
            }
            callback = null;
        }

        public void OnRewardedVideoAdDidRewardUser(string message) {
            rewardPlayer = true;
        }

        public void OnRewardedVideoAdClicked(string message) {
            adsClicked = true;
        }

        public void OnRewardedVideoAdDismissed(string message) {
            if (callback != null) {
                callback(rewardPlayer);
            }
            callback = null;
        }

        public void OnAdsDismissed(string message) {
            // Example: the message {"clicked":true,"rewarded":false} calls callback(false). The
            // clicked field is parsed but not passed on, and callback is not cleared here.
            AdsResult result = JsonUtility.FromJson<AdsResult>(message);
            if (callback != null) {
                callback(result.rewarded);
            }
        }
    }

}
