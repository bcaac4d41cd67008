/*
 * A Java proxy for the com.kwad.sdk rewarded-video listener interface. Page dismiss asks AdManager
 * for the reward and closes the ad, and reward verification calls PostVerify. The other callbacks
 * only log or do nothing.
 */
using UnityEngine;

/// <summary>
/// 快手 激励视频广告
/// </summary>
public class KsRewardAdInteractionListener : AndroidJavaProxy
{
    public KsRewardAdInteractionListener() : base("com.kwad.sdk.api.KsRewardVideoAd$RewardAdInteractionListener") { }

    public void onAdClicked()
    {
    }

    /// <summary>
    /// 页面关闭的回调，在这个回调后应及时释放广告相关对象。
    /// </summary>
    public void onPageDismiss()
    {
        Debug.Log("快手激励视频关闭");
        AdManager.Get.isBeReawrd = false;
        AdManager.Get.GetReward();
        AdManager.Get.Close();
    }

    /// <summary>
    /// 激励视频播放出错回调
    /// </summary>
    public void onVideoPlayError(int code, int extra)
    {
        Debug.Log($"激励视频广告code--{code}   extra---{extra}");
    }

    public void onVideoPlayEnd()
    {
    }

    /// <summary>
    /// 播放开始的回调
    /// </summary>
    public void onVideoPlayStart()
    {
        Debug.Log("激励视频广告播放开始");
    }

    public void onRewardVerify()
    {
       AdManager.Get.PostVerify();
    }
}
