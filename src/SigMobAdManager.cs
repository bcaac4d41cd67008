/*
 * Drives SigMob rewarded video through the Android SDK over JNI. The RewardedVideoAd property
 * fetches the SDK's shared instance on first use, attaches WindRewardedVideoAdListener and builds
 * the reusable request, so the first load or show does all setup. ShowRewardVideoAd shows a ready
 * ad or sets isShow and loads. The listener shows the ad on load success when isShow is set, moves
 * on with AdManager.NextAd on load error, calls PostVerify on a completed reward and calls
 * AdManager's GetReward and Close on close.
 */
using UnityEngine;

/// <summary>
/// SigMob 激励视频广告
/// </summary>
public class SigMobAdManager : UnityDoDesSingle<SigMobAdManager>
{
    AndroidJavaObject rewardedVideoAd;
    AndroidJavaObject request;
    bool isShow = false;

    /// <summary>
    /// SDK的激励视频单例，第一次用到时挂上监听
    /// </summary>
    AndroidJavaObject RewardedVideoAd
    {
        get
        {
            if (rewardedVideoAd == null)
            {
                rewardedVideoAd = new AndroidJavaClass("com.sigmob.windad.rewardVideo.WindRewardedVideoAd").CallStatic<AndroidJavaObject>("sharedInstance");
                rewardedVideoAd.Call("setWindRewardedVideoAdListener", new WindRewardedVideoAdListener(this));
                // The request is made together with the listener and reused for every load and
                // show; it stays null until this getter has run once.
                request = new AndroidJavaObject("com.sigmob.windad.rewardVideo.WindRewardAdRequest", AdConfig.SigMob.RewardVideoPosId, null);
            }
            return rewardedVideoAd;
        }
    }

    public void Init()
    {
        AndroidJavaObject options = new AndroidJavaObject("com.sigmob.windad.WindAdOptions", AdConfig.SigMob.AppId, AdConfig.SigMob.AppKey);
        bool isInit = new AndroidJavaClass("com.sigmob.windad.WindAds").CallStatic<AndroidJavaObject>("sharedAds").Call<bool>("startWithOptions", YlbAdManager.GetActivity(), options);
        Debug.Log("SigMob初始化" + isInit);
    }

    public void LoadRewardVideoAd()
    {
        Debug.Log("SigMob加载激励视频");
        RewardedVideoAd.Call<bool>("loadAd", YlbAdManager.GetActivity(), request);
    }

    /// <summary>
    /// 展示激励视频，没有加载好的广告时先加载，加载完成后展示
    /// </summary>
    public void ShowRewardVideoAd()
    {
        // Readiness is checked by placement id, and reading the property here also runs the setup
        // before request is used below.
        if (!RewardedVideoAd.Call<bool>("isReady", AdConfig.SigMob.RewardVideoPosId))
        {
            isShow = true;
            LoadRewardVideoAd();
            return;
        }
        isShow = false;
        // The backing field is used directly; it is already set because the readiness check above
        // went through the property.
        rewardedVideoAd.Call<bool>("show", YlbAdManager.GetActivity(), request);
    }

    sealed class WindRewardedVideoAdListener : AndroidJavaProxy
    {
        SigMobAdManager manager;
        public WindRewardedVideoAdListener(SigMobAdManager manager) : base("com.sigmob.windad.rewardVideo.WindRewardedVideoAdListener") { this.manager = manager; }

        public void onVideoAdLoadSuccess(string placementId)
        {
            Debug.Log("SigMob激励视频加载完成");
            if (manager.isShow)
            {
                manager.ShowRewardVideoAd();
            }
        }

        public void onVideoAdLoadError(int code, string placementId)
        {
            Debug.Log($"SigMob激励视频加载失败code--{code}");
            manager.isShow = false;
            // A load error drops the pending show and hands over to AdManager with NextAd(true).
            AdManager.Get.NextAd(true);
        }

        public void onVideoAdPlayStart(string placementId) { Debug.Log("SigMob激励视频播放开始"); }

        public void onVideoAdPlayEnd(string placementId) { }

        public void onVideoAdRewarded(AndroidJavaObject rewardInfo, string placementId)
        {
            // Only a reward reported as complete triggers PostVerify; a reward that is not
            // complete does nothing here.
            if (rewardInfo.Call<bool>("isComplete"))
            {
                AdManager.Get.PostVerify();
            }
        }

        public void onVideoAdClosed(string placementId)
        {
            // isBeReawrd is reset before GetReward and Close on every close, whether or not a
            // reward was reported.
            AdManager.Get.isBeReawrd = false;
            AdManager.Get.GetReward();
            AdManager.Get.Close();
        }
    }
}
