/*
 * Drives the ad SDK through Android JNI for rewarded video, splash, full-screen video and feed
 * ads. Each show call uses an ad cached by its load listener. When no ad is cached, it sets a
 * pending flag and loads, and the listener shows the ad as soon as it arrives. Listener proxies
 * report back to AdManager for reward verification, granting and closing. The splash path restarts
 * the background music when it ends, and InitAd sets up the SDK with the app id.
 */
using UnityEngine;

/// <summary>
/// 穿山甲 广告：激励视频、开屏、全屏视频、信息流
/// </summary>
public class CsjAdManager : UnityDoDesSingle<CsjAdManager>
{
    /// <summary>
    /// Created lazily by AdNative and reused for every load request.
    /// </summary>
    AndroidJavaObject adNative;
    /// <summary>
    /// The rewarded and full-screen ads are each shown at most once: their show methods null the
    /// field right after showing.
    /// </summary>
    AndroidJavaObject rewardAd;
    AndroidJavaObject fullScreenAd;
    AndroidJavaObject feedAd;
    /// <summary>
    /// Pending flags, set when a show is asked for before an ad is cached, so the load callback
    /// knows to show it at once.
    /// </summary>
    bool isShowReward = false;
    bool isShowFullScreen = false;
    bool isShowFeed = false;

    /// <summary>
    /// 第一次使用时创建
    /// </summary>
    AndroidJavaObject AdNative
    {
        get
        {
            if (adNative == null)
            {
                // Gets the SDK's ad manager through a static call and builds a native loader bound
                // to the current activity.
                adNative = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk").CallStatic<AndroidJavaObject>("getAdManager")
                    .Call<AndroidJavaObject>("createAdNative", YlbAdManager.GetActivity());
            }
            return adNative;
        }
    }

    public void InitAd()
    {
        // Builds the SDK config with only the app id set.
        AndroidJavaObject config = new AndroidJavaObject("com.bytedance.sdk.openadsdk.TTAdConfig$Builder")
            .Call<AndroidJavaObject>("appId", AdConfig.Csj.AppId)
            .Call<AndroidJavaObject>("build");
        new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk").CallStatic("init", YlbAdManager.GetActivity(), config);
        Debug.Log("穿山甲初始化");
    }

    AndroidJavaObject Slot(string codeId)
    {
        // Every slot shares this size, so every format asks for the full screen width in pixels.
        return new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder")
            .Call<AndroidJavaObject>("setCodeId", codeId)
            .Call<AndroidJavaObject>("setExpressViewAcceptedSize", (float)Screen.width, 0f)
            .Call<AndroidJavaObject>("build");
    }

    #region 激励视频
    public void LoadRewardVideoAd()
    {
        Debug.Log("穿山甲加载激励视频");
        AdNative.Call("loadRewardVideoAd", Slot(AdConfig.Csj.RewardVideoPosId), new RewardVideoAdListener(this));
    }

    /// <summary>
    /// 展示激励视频，没有加载好的广告时先加载，加载完成后展示
    /// </summary>
    public void ShowExpressRewardAd()
    {
        // With no cached ad, remember the request and load; onRewardVideoAdLoad calls back here
        // with rewardAd set, so the second pass shows it.
        if (rewardAd == null)
        {
            isShowReward = true;
            LoadRewardVideoAd();
            return;
        }
        isShowReward = false;
        // A new interaction listener is attached for each show, since each ad object is used only
        // once.
        rewardAd.Call("setRewardAdInteractionListener", new RewardAdInteractionListener());
        rewardAd.Call("showRewardVideoAd", YlbAdManager.GetActivity());
        // Cleared so the next show loads a fresh ad instead of reusing one already shown.
        rewardAd = null;
    }

    /// <summary>
    /// 应用下载任务：加载一条新的激励视频，加载完成直接展示
    /// </summary>
    public void DirectShowRewardVideoAd()
    {
        // Discarding any cached ad forces a fresh load, and the pending flag makes it show as soon
        // as it arrives.
        rewardAd = null;
        ShowExpressRewardAd();
    }

    sealed class RewardVideoAdListener : AndroidJavaProxy
    {
        CsjAdManager manager;
        public RewardVideoAdListener(CsjAdManager manager) : base("com.bytedance.sdk.openadsdk.TTAdNative$RewardVideoAdListener") { this.manager = manager; }

        public void onError(int code, string message)
        {
            Debug.Log($"穿山甲激励视频加载失败code--{code}   message---{message}");
            // A failed load cancels the pending show and hands the request to AdManager.NextAd
            // with true.
            manager.isShowReward = false;
            AdManager.Get.NextAd(true);
        }

        public void onRewardVideoAdLoad(AndroidJavaObject ad)
        {
            Debug.Log("穿山甲激励视频加载完成");
            // Cached even when no show is pending, so a preload through LoadRewardVideoAd is ready
            // for the next ShowExpressRewardAd.
            manager.rewardAd = ad;
            if (manager.isShowReward)
            {
                manager.ShowExpressRewardAd();
            }
        }
    }

    sealed class RewardAdInteractionListener : AndroidJavaProxy
    {
        public RewardAdInteractionListener() : base("com.bytedance.sdk.openadsdk.TTRewardVideoAd$RewardAdInteractionListener") { }

        public void onAdShow() { Debug.Log("穿山甲激励视频展示"); }

        public void onVideoComplete() { }

        public void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Only a verified reward is reported to AdManager; GetReward itself is called on
            // close.
            if (rewardVerify)
            {
                AdManager.Get.PostVerify();
            }
        }

        public void onAdClose()
        {
            // On close the flag is cleared before GetReward runs, and AdManager.Close comes last.
            AdManager.Get.isBeReawrd = false;
            AdManager.Get.GetReward();
            AdManager.Get.Close();
        }
    }
    #endregion

    #region 开屏
    /// <summary>
    /// 开屏广告，结束后恢复背景音乐
    /// </summary>
    public void ShowSplashAd()
    {
        // Loads and shows in one step; no splash ad is cached.
        AdNative.Call("loadSplashAd", Slot(AdConfig.Csj.splashPosId), new SplashAdListener());
    }

    static void SplashOver()
    {
        UnityDoDesSingle<AudioManager>.Get.PlayBg("背景");
    }

    sealed class SplashAdListener : AndroidJavaProxy
    {
        public SplashAdListener() : base("com.bytedance.sdk.openadsdk.TTAdNative$SplashAdListener") { }

        public void onError(int code, string message)
        {
            Debug.Log($"穿山甲开屏加载失败code--{code}   message---{message}");
            // A failed splash still resumes the background music, just as a finished one does.
            SplashOver();
        }

        public void onSplashAdLoad(AndroidJavaObject ad)
        {
            ad.Call("setSplashInteractionListener", new SplashInteractionListener());
            ad.Call("showSplashAd", YlbAdManager.GetActivity());
        }
    }

    sealed class SplashInteractionListener : AndroidJavaProxy
    {
        public SplashInteractionListener() : base("com.bytedance.sdk.openadsdk.TTSplashAd$AdInteractionListener") { }

        public void onAdShow() { Debug.Log("穿山甲开屏展示"); }

        /// <summary>
        /// Of the two callbacks this listener handles, only the time-over one ends the splash and
        /// restarts the music.
        /// </summary>
        public void onAdTimeOver() { SplashOver(); }
    }
    #endregion

    #region 全屏视频
    public void LoadFullScreenVideoAd()
    {
        AdNative.Call("loadFullScreenVideoAd", Slot(AdConfig.Csj.FullScreenVideoPosId), new FullScreenVideoAdListener(this));
    }

    public void ShowExpressFullScreenVideoAd()
    {
        if (fullScreenAd == null)
        {
            isShowFullScreen = true;
            LoadFullScreenVideoAd();
            return;
        }
        isShowFullScreen = false;
        fullScreenAd.Call("setFullScreenVideoAdInteractionListener", new FullScreenVideoAdInteractionListener());
        fullScreenAd.Call("showFullScreenVideoAd", YlbAdManager.GetActivity());
        fullScreenAd = null;
    }

    sealed class FullScreenVideoAdListener : AndroidJavaProxy
    {
        CsjAdManager manager;
        public FullScreenVideoAdListener(CsjAdManager manager) : base("com.bytedance.sdk.openadsdk.TTAdNative$FullScreenVideoAdListener") { this.manager = manager; }

        public void onError(int code, string message)
        {
            Debug.Log($"穿山甲全屏视频加载失败code--{code}   message---{message}");
            // Only a load that was waiting to show releases AdManager; a failed preload is just
            // logged.
            if (manager.isShowFullScreen)
            {
                // 等着展示的广告没有了，放开广告标记
                manager.isShowFullScreen = false;
                AdManager.Get.Close();
            }
        }

        public void onFullScreenVideoAdLoad(AndroidJavaObject ad)
        {
            manager.fullScreenAd = ad;
            if (manager.isShowFullScreen)
            {
                manager.ShowExpressFullScreenVideoAd();
            }
        }
    }

    sealed class FullScreenVideoAdInteractionListener : AndroidJavaProxy
    {
        public FullScreenVideoAdInteractionListener() : base("com.bytedance.sdk.openadsdk.TTFullScreenVideoAd$FullScreenVideoAdInteractionListener") { }

        public void onAdShow() { Debug.Log("穿山甲全屏视频展示"); }

        public void onVideoComplete() { }

        /// <summary>
        /// Closing a full-screen ad releases AdManager without any reward call, unlike the rewarded
        /// close.
        /// </summary>
        public void onAdClose() { AdManager.Get.Close(); }
    }
    #endregion

    #region 信息流
    public void ShowExpressFeedAd()
    {
        // Set before loading, so a DisFeedAd during the load can cancel the display.
        isShowFeed = true;
        AdNative.Call("loadNativeExpressAd", Slot(AdConfig.Csj.FeedAdPosId), new NativeExpressAdListener(this));
    }

    public void DisFeedAd()
    {
        isShowFeed = false;
        if (feedAd != null)
        {
            // destroy releases the native ad, and the reference is dropped so a second call does
            // nothing.
            feedAd.Call("destroy");
            feedAd = null;
        }
    }

    sealed class NativeExpressAdListener : AndroidJavaProxy
    {
        CsjAdManager manager;
        public NativeExpressAdListener(CsjAdManager manager) : base("com.bytedance.sdk.openadsdk.TTAdNative$NativeExpressAdListener") { this.manager = manager; }

        public void onError(int code, string message)
        {
            Debug.Log($"穿山甲信息流加载失败code--{code}   message---{message}");
        }

        public void onNativeExpressAdLoad(AndroidJavaObject ads)
        {
            // 加载期间已经关闭了信息流，就不再展示
            if (!manager.isShowFeed || ads.Call<int>("size") == 0)
            {
                return;
            }
            // DisFeedAd destroys any feed already showing and clears the flag, so the flag is set
            // again before the new ad takes its place.
            manager.DisFeedAd();
            manager.isShowFeed = true;
            // Only the first ad of the returned list is used; render draws it, and the interaction
            // listener logs its display.
            manager.feedAd = ads.Call<AndroidJavaObject>("get", 0);
            manager.feedAd.Call("setExpressInteractionListener", new ExpressAdInteractionListener());
            manager.feedAd.Call("render");
        }
    }

    sealed class ExpressAdInteractionListener : AndroidJavaProxy
    {
        public ExpressAdInteractionListener() : base("com.bytedance.sdk.openadsdk.TTNativeExpressAd$ExpressAdInteractionListener") { }

        public void onAdShow() { Debug.Log("穿山甲信息流展示"); }
    }
    #endregion
}
