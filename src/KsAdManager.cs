/*
 * Drives Kuaishou rewarded video through the Android SDK over JNI, and Init has to run before any
 * load. ShowReweadVideoAd either shows a loaded ad or sets isShow and starts a load.
 * RewardVideoAdListener, called by the SDK, keeps the first loaded ad and calls ShowReweadVideoAd
 * again when isShow is set. Load failures clear isShow and are passed to the GameManager object's
 * KsAdOnError through UnitySendMessage.
 */
using UnityEngine;

/// <summary>
/// 快手 激励视频广告
/// </summary>
public class KsAdManager : UnityDoDesSingle<KsAdManager>
{
    AndroidJavaObject rewardVideoAd;
    bool isShow = false;

    public void Init()
    {
        SdkConfig config = new SdkConfig.Builder().AppId(AdConfig.Ks.AppId).SetDebug(false).Build();
        bool isInit = new AndroidJavaClass("com.kwad.sdk.api.KsAdSDK").CallStatic<bool>("init", YlbAdManager.GetActivity(), config.Handle);
        Debug.Log("快手初始化" + isInit);
    }

    public void LoadRewardVideoAd()
    {
        Debug.Log("快手加载激励视频");
        KsScene scene = new KsScene(AdConfig.Ks.RewardVideoPosId);
        new AndroidJavaClass("com.kwad.sdk.api.KsAdSDK").CallStatic<AndroidJavaObject>("getLoadManager")
            .Call("loadRewardVideoAd", scene.Handle, new RewardVideoAdListener(this));
    }

    /// <summary>
    /// 展示激励视频，没有加载好的广告时先加载，加载完成后展示
    /// </summary>
    public void ShowReweadVideoAd()
    {
        // isShow records a pending show request, so the load callback displays the ad as soon as
        // it arrives instead of only storing it.
        if (rewardVideoAd == null)
        {
            isShow = true;
            LoadRewardVideoAd();
            return;
        }
        isShow = false;
        rewardVideoAd.Call("setRewardAdInteractionListener", new KsRewardAdInteractionListener());
        rewardVideoAd.Call("showRewardVideoAd", YlbAdManager.GetActivity());
        // The reference is dropped after showing, so each ad object is shown once and the next
        // call loads a new one.
        rewardVideoAd = null;
    }

    sealed class RewardVideoAdListener : AndroidJavaProxy
    {
        KsAdManager manager;
        public RewardVideoAdListener(KsAdManager manager) : base("com.kwad.sdk.api.KsLoadManager$RewardVideoAdListener") { this.manager = manager; }

        /// <summary>
        /// 加载失败交给GameManager.KsAdOnError（经UnitySendMessage回到Unity主线程）切换平台
        /// </summary>
        public void onError(int code, string message)
        {
            Debug.Log($"快手激励视频加载失败code--{code}   message---{message}");
            manager.isShow = false;
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").CallStatic("UnitySendMessage", "GameManager", "KsAdOnError", message);
        }

        public void onRewardVideoAdLoad(AndroidJavaObject ads)
        {
            // An empty result list is treated as a load error with code 0, so the same isShow
            // reset and fallback apply.
            if (ads.Call<int>("size") == 0)
            {
                onError(0, "没有广告");
                return;
            }
            Debug.Log("快手激励视频加载完成");
            // Only the first ad of the returned list is kept.
            manager.rewardVideoAd = ads.Call<AndroidJavaObject>("get", 0);
            if (manager.isShow)
            {
                manager.ShowReweadVideoAd();
            }
        }
    }
}
