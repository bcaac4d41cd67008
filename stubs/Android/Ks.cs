// Stands in for the 快手 (Kuaishou) ad Android SDK, com.kwad.sdk.api: config, init, scenes, reward video loading and showing.
using UnityEngine;

namespace Android.Ks
{
    [Java("com.kwad.sdk.api.SdkConfig")]
    public class SdkConfig
    {
        public string appId;
        public bool debug;
    }

    [Java("com.kwad.sdk.api.SdkConfig$Builder")]
    public class SdkConfigBuilder
    {
        readonly SdkConfig config = new SdkConfig();
        public SdkConfigBuilder appId(string appId) { config.appId = appId; return this; }
        public SdkConfigBuilder debug(bool debug) { config.debug = debug; return this; }
        public SdkConfig build() { return config; }
    }

    [Java("com.kwad.sdk.api.KsScene")]
    public class KsScene
    {
        public long posId;
    }

    [Java("com.kwad.sdk.api.KsScene$Builder")]
    public class KsSceneBuilder
    {
        readonly KsScene scene = new KsScene();
        public KsSceneBuilder(long posId) { scene.posId = posId; }
        public KsSceneBuilder posId(long posId) { scene.posId = posId; return this; }
        public KsScene build() { return new KsScene { posId = scene.posId }; }
    }

    [Java("com.kwad.sdk.api.KsAdSDK")]
    public static class KsAdSDK
    {
        internal static bool inited;
        public static bool init(Activity context, SdkConfig config) { return inited = !string.IsNullOrEmpty(config.appId); }
        public static KsLoadManager getLoadManager() { return new KsLoadManager(); }
    }

    [Java("com.kwad.sdk.api.KsLoadManager")]
    public class KsLoadManager
    {
        /// Answers on a later frame with a list of one ad, or onError before init.
        public void loadRewardVideoAd(KsScene scene, AndroidJavaProxy listener)
        {
            if (!KsAdSDK.inited)
            {
                Looper.Play(listener, ("onError", new object[] { 40003, "sdk not initialised" }));
                return;
            }
            Looper.Play(listener, ("onRewardVideoAdLoad", new object[] { new JavaList(new KsRewardVideoAd()) }));
        }
    }

    [Java("com.kwad.sdk.api.KsRewardVideoAd")]
    public class KsRewardVideoAd
    {
        AndroidJavaProxy listener;
        public void setRewardAdInteractionListener(AndroidJavaProxy listener) { this.listener = listener; }

        public void showRewardVideoAd(Activity activity)
        {
            // Start, end, reward and dismiss fire on consecutive frames without playing a video or
            // waiting for the player, unlike the Kuaishou SDK, where they follow real playback.
            Looper.Play(listener, ("onVideoPlayStart", null), ("onVideoPlayEnd", null), ("onRewardVerify", null), ("onPageDismiss", null));
        }
    }
}
