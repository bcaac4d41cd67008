/*
 * Static wrapper for the 优量汇 reward video through JNI. The methods share rewardVideoAd, isLoaded
 * and isShow, and one RewardVideoADListener serves each ad. A show request made before loading
 * finishes sets isShow and starts a load only if none is running; onADLoad then shows the ad. The
 * listener's onReward, onADClose and onError hand results to AdManager.
 */
using UnityEngine;

/// <summary>
/// 优量汇 激励视频广告
/// </summary>
public static class YlhAdManager
{
    static AndroidJavaObject rewardVideoAd;
    static bool isLoaded = false;
    static bool isShow = false;

    public static void Init()
    {
        new AndroidJavaClass("com.qq.e.comm.managers.GDTAdSdk").CallStatic("init", YlbAdManager.GetActivity(), AdConfig.Ylh.AppId);
        Debug.Log("优量汇初始化");
    }

    public static void LoadReweadVideoAd()
    {
        Debug.Log("优量汇加载激励视频");
        isLoaded = false;
        rewardVideoAd = new AndroidJavaObject("com.qq.e.ads.rewardvideo.RewardVideoAD", YlbAdManager.GetActivity(), AdConfig.Ylh.RewardVideoPosId, new RewardVideoADListener());
        rewardVideoAd.Call("loadAD");
    }

    /// <summary>
    /// 展示激励视频，没有加载好的广告时先加载（正在加载就等它），加载完成后展示
    /// </summary>
    public static void ShowReweadVideoAd()
    {
        // While a load is running, rewardVideoAd is non-null but isLoaded is false, so a second
        // show request only sets isShow and does not start another load.
        if (!isLoaded)
        {
            isShow = true;
            if (rewardVideoAd == null)
            {
                LoadReweadVideoAd();
            }
            return;
        }
        isShow = false;
        isLoaded = false;
        rewardVideoAd.Call("showAD", YlbAdManager.GetActivity());
        // Dropping the reference and clearing isLoaded mean each loaded ad is shown at most once.
        rewardVideoAd = null;
    }

    /// <summary>
    /// 加载和展示共用一个监听
    /// </summary>
    sealed class RewardVideoADListener : AndroidJavaProxy
    {
        public RewardVideoADListener() : base("com.qq.e.ads.rewardvideo.RewardVideoADListener") { }

        public void onADLoad()
        {
            Debug.Log("优量汇激励视频加载完成");
            isLoaded = true;
            if (isShow)
            {
                ShowReweadVideoAd();
            }
        }

        public void onError(AndroidJavaObject error)
        {
            Debug.Log($"优量汇激励视频出错code--{error.Call<int>("getErrorCode")}   message---{error.Call<string>("getErrorMsg")}");
            // Clearing rewardVideoAd lets the next show request start a new load.
            rewardVideoAd = null;
            isLoaded = false;
            isShow = false;
            AdManager.Get.NextAd(true);
        }

        public void onADShow() { Debug.Log("优量汇激励视频展示"); }

        public void onVideoComplete() { }

        public void onReward()
        {
            AdManager.Get.PostVerify();
        }

        public void onADClose()
        {
            AdManager.Get.isBeReawrd = false;
            AdManager.Get.GetReward();
            AdManager.Get.Close();
        }
    }
}
