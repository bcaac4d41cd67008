// Stands in for the 优量宝 Android SDK, com.wannuosili.sdk: config, ad slots, reward video loading and showing.
using UnityEngine;

namespace Android.Ylb
{
    [Java("com.wannuosili.sdk.WNAdConfig")]
    public class WNAdConfig
    {
        public string appId;
        public Activity context;
    }

    [Java("com.wannuosili.sdk.WNAdConfig$Builder")]
    public class WNAdConfigBuilder
    {
        readonly WNAdConfig config = new WNAdConfig();
        public WNAdConfigBuilder setAppId(string appId) { config.appId = appId; return this; }
        public WNAdConfigBuilder setContext(Activity context) { config.context = context; return this; }
        public WNAdConfig build() { return config; }
    }

    [Java("com.wannuosili.sdk.WNAdSlot")]
    public class WNAdSlot
    {
        public string slotId;
    }

    [Java("com.wannuosili.sdk.WNAdSlot$Builder")]
    public class WNAdSlotBuilder
    {
        readonly WNAdSlot slot = new WNAdSlot();
        public WNAdSlotBuilder setSlotId(string slotId) { slot.slotId = slotId; return this; }
        public WNAdSlot build() { return slot; }
    }

    [Java("com.wannuosili.sdk.WNAdSdk")]
    public static class WNAdSdk
    {
        internal static bool inited;
        public static void init(WNAdConfig config) { inited = config.context != null && !string.IsNullOrEmpty(config.appId); }
        public static WNAdManager getAdManager() { return new WNAdManager(); }
    }

    [Java("com.wannuosili.sdk.WNAdManager")]
    public class WNAdManager
    {
        /// Answers the listener on a later frame: onLoad(ad), or onError before init.
        public void loadRewardVideoAd(WNAdSlot slot, AndroidJavaProxy listener)
        {
            if (!WNAdSdk.inited || string.IsNullOrEmpty(slot.slotId))
            {
                Looper.Play(listener, ("onError", new object[] { -1, "sdk not initialised or no slot id" }));
                return;
            }
            Looper.Play(listener, ("onLoad", new object[] { new WNRewardVideoAd() }));
        }
    }

    [Java("com.wannuosili.sdk.WNRewardVideoAd")]
    public class WNRewardVideoAd
    {
        AndroidJavaProxy listener;

        /// The ads this SDK serves are app-download videos (type 5).
        public int getType() { return 5; }
        public void setInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }
        /// <summary>
        /// The download listener is discarded, so no download callbacks ever arrive, whereas the
        /// SDK reports an app download's progress through it.
        /// </summary>
        public void setDownloadListener(AndroidJavaProxy listener) { }

        public void showRewardVideoAd(Activity activity)
        {
            // The callbacks fire one per frame with no video and no player action, and the reward
            // is always verified with an amount of 1, unlike the SDK.
            Looper.Play(listener, ("onAdShow", null), ("onVideoComplete", null),
                ("onRewardVerify", new object[] { true, 1, "reward" }), ("onAdClose", null));
        }
    }
}
