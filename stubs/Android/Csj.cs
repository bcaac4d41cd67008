// Stands in for the Pangle (穿山甲) Android SDK, com.bytedance.sdk.openadsdk: init, ad slots, reward/splash/full-screen/express feed ads.
using UnityEngine;

namespace Android.Csj
{
    [Java("com.bytedance.sdk.openadsdk.TTAdConfig")]
    public class TTAdConfig
    {
        public string appId;
    }

    [Java("com.bytedance.sdk.openadsdk.TTAdConfig$Builder")]
    public class TTAdConfigBuilder
    {
        readonly TTAdConfig config = new TTAdConfig();
        public TTAdConfigBuilder appId(string id) { config.appId = id; return this; }
        public TTAdConfig build() { return config; }
    }

    [Java("com.bytedance.sdk.openadsdk.TTAdSdk")]
    public static class TTAdSdk
    {
        internal static bool inited;
        public static void init(Activity context, TTAdConfig config) { inited = !string.IsNullOrEmpty(config.appId); }
        public static TTAdManager getAdManager() { return new TTAdManager(); }
    }

    [Java("com.bytedance.sdk.openadsdk.TTAdManager")]
    public class TTAdManager
    {
        public TTAdNative createAdNative(Activity context) { return new TTAdNative(); }
    }

    [Java("com.bytedance.sdk.openadsdk.AdSlot")]
    public class AdSlot
    {
        public string codeId;
    }

    [Java("com.bytedance.sdk.openadsdk.AdSlot$Builder")]
    public class AdSlotBuilder
    {
        readonly AdSlot slot = new AdSlot();
        public AdSlotBuilder setCodeId(string codeId) { slot.codeId = codeId; return this; }
        /// <summary>
        /// Width and height are ignored here, whereas the Pangle builder records them as the
        /// express ad's accepted size.
        /// </summary>
        public AdSlotBuilder setExpressViewAcceptedSize(float width, float height) { return this; }
        public AdSlot build() { return slot; }
    }

    /// Loads answer on a later frame: the ad, or onError when the SDK was not initialised.
    [Java("com.bytedance.sdk.openadsdk.TTAdNative")]
    public class TTAdNative
    {
        static void Load(AdSlot slot, AndroidJavaProxy listener, string onLoad, object ad)
        {
            if (!TTAdSdk.inited || string.IsNullOrEmpty(slot.codeId))
            {
                Looper.Play(listener, ("onError", new object[] { 40000, "sdk not initialised or no code id" }));
                return;
            }
            Looper.Play(listener, (onLoad, new object[] { ad }));
        }

        public void loadRewardVideoAd(AdSlot slot, AndroidJavaProxy listener) { Load(slot, listener, "onRewardVideoAdLoad", new TTRewardVideoAd()); }
        public void loadSplashAd(AdSlot slot, AndroidJavaProxy listener) { Load(slot, listener, "onSplashAdLoad", new TTSplashAd()); }
        public void loadFullScreenVideoAd(AdSlot slot, AndroidJavaProxy listener) { Load(slot, listener, "onFullScreenVideoAdLoad", new TTFullScreenVideoAd()); }
        public void loadNativeExpressAd(AdSlot slot, AndroidJavaProxy listener) { Load(slot, listener, "onNativeExpressAdLoad", new JavaList(new TTNativeExpressAd())); }
    }

    [Java("com.bytedance.sdk.openadsdk.TTRewardVideoAd")]
    public class TTRewardVideoAd
    {
        AndroidJavaProxy listener;
        public void setRewardAdInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }

        public void showRewardVideoAd(Activity activity)
        {
            // Show, complete, reward and close fire one per frame with no video and no player
            // action, and the reward values are fixed; in the Pangle SDK these callbacks follow
            // the player's actual viewing.
            Looper.Play(listener, ("onAdShow", null), ("onVideoComplete", null),
                ("onRewardVerify", new object[] { true, 1, "reward" }), ("onAdClose", null));
        }
    }

    [Java("com.bytedance.sdk.openadsdk.TTSplashAd")]
    public class TTSplashAd
    {
        AndroidJavaProxy listener;
        public void setSplashInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }
        public void showSplashAd(Activity activity) { Looper.Play(listener, ("onAdShow", null), ("onAdTimeOver", null)); }
    }

    [Java("com.bytedance.sdk.openadsdk.TTFullScreenVideoAd")]
    public class TTFullScreenVideoAd
    {
        AndroidJavaProxy listener;
        public void setFullScreenVideoAdInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }
        public void showFullScreenVideoAd(Activity activity) { Looper.Play(listener, ("onAdShow", null), ("onVideoComplete", null), ("onAdClose", null)); }
    }

    /// An express feed ad: render() lays it out and puts it on screen until destroy().
    [Java("com.bytedance.sdk.openadsdk.TTNativeExpressAd")]
    public class TTNativeExpressAd
    {
        AndroidJavaProxy listener;
        bool destroyed;
        public void setExpressInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }

        public void render()
        {
            // Only onAdShow is sent here; the Pangle SDK reports rendering through onRenderSuccess
            // or onRenderFail, which this stub never calls.
            Looper.Post(() =>
            {
                if (!destroyed)
                {
                    listener.Invoke("onAdShow", null);
                }
            });
        }

        public void destroy() { destroyed = true; }
    }
}
