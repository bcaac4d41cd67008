/*
 * Singleton wrapper that drives one 优量宝 reward video through JNI. LoadRewardVideoAd asks the SDK
 * for an ad, and RewardVideoAdListener stores the result in rewardVideoAd. ShowRewardVideoAd plays
 * a stored ad at once; otherwise it sets isShow and loads, so that onLoad shows the ad when it
 * arrives. Each ad is shown once and then cleared.
 */
using UnityEngine;

/// <summary>
/// 优量宝 激励视频广告
/// </summary>
public class YlbAdManager : UnityDoDesSingle<YlbAdManager>
{
    WNRewardVideoAd rewardVideoAd;
    bool isShow = false;

    /// <summary>
    /// 当前Activity，SDK和安卓工具类都要传入
    /// </summary>
    public static AndroidJavaObject GetActivity()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Init()
    {
        WNAdConfig config = new WNAdConfig.Builder().SetAppId(AdConfig.Ylb.AppId).SetContext(GetActivity()).Build();
        new AndroidJavaClass("com.wannuosili.sdk.WNAdSdk").CallStatic("init", config.Handle);
        Debug.Log("优量宝初始化");
    }

    public void LoadRewardVideoAd()
    {
        Debug.Log("优量宝加载激励视频");
        WNAdSlot slot = new WNAdSlot.Builder().SetSlotId(AdConfig.Ylb.RewardVideoPosId).Build();
        new AndroidJavaClass("com.wannuosili.sdk.WNAdSdk").CallStatic<AndroidJavaObject>("getAdManager")
            .Call("loadRewardVideoAd", slot.Handle, new RewardVideoAdListener(this));
    }

    /// <summary>
    /// 展示激励视频，没有加载好的广告时先加载，加载完成后展示
    /// </summary>
    public void ShowRewardVideoAd()
    {
        if (rewardVideoAd == null)
        {
            isShow = true;
            LoadRewardVideoAd();
            return;
        }
        isShow = false;
        rewardVideoAd.SetInteractionListener(new InteractionListener());
        rewardVideoAd.ShowRewardVideoAd(GetActivity());
        // Clearing the ad after showing it means the next show request loads a fresh ad.
        rewardVideoAd = null;
    }

    /// <summary>
    /// 应用下载任务：加载一条新的广告，加载完成直接展示（下载类广告会挂上下载监听）
    /// </summary>
    public void DirectShowRewardVideoAd()
    {
        // Dropping any preloaded ad sends ShowRewardVideoAd down its load path, so the ad shown is
        // the one loaded now.
        rewardVideoAd = null;
        ShowRewardVideoAd();
    }

    sealed class RewardVideoAdListener : AndroidJavaProxy
    {
        YlbAdManager manager;
        public RewardVideoAdListener(YlbAdManager manager) : base("com.wannuosili.sdk.WNAdManager$RewardVideoAdListener") { this.manager = manager; }

        public void onError(int code, string message)
        {
            Debug.Log($"优量宝激励视频加载失败code--{code}   message---{message}");
            // The pending show is cancelled before AdManager.NextAd takes over, so an onLoad that
            // arrives late would only store the ad.
            manager.isShow = false;
            AdManager.Get.NextAd(true);
        }

        public void onLoad(AndroidJavaObject ad)
        {
            Debug.Log("优量宝激励视频加载完成");
            manager.rewardVideoAd = new WNRewardVideoAd(ad);
            // The ad is shown only if a show was requested while no ad was ready; otherwise it
            // waits in rewardVideoAd for the next ShowRewardVideoAd call.
            if (manager.isShow)
            {
                manager.ShowRewardVideoAd();
            }
        }
    }
}
