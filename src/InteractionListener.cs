/*
 * A Java proxy for the com.wannuosili.sdk rewarded-video listener that forwards callbacks to
 * AdManager. Reward verification calls PostVerify, closing the ad grants the reward and closes,
 * and the first click records a task start.
 */
using UnityEngine;

/// <summary>
/// 优量宝 激励视频广告
/// </summary>
public sealed class InteractionListener : AndroidJavaProxy
{
    public InteractionListener() : base("com.wannuosili.sdk.WNRewardVideoAd$InteractionListener") { }

    public void onAdShow() { }

    private int isone;

    private int Isone
    {
        get => isone;
        set
        {
            isone = value;
            // Only the first click, when the counter reaches 1, sets StartTaskPlatform to 1 and
            // sends the start event for this listener instance.
            if (isone == 1)
            {
                //开始任务,统计任务大概次数
                DownLoadTaskTool.Get.StartTaskPlatform = 1;
                StatisticsManager.Get.SendEvent(StatisticsConfig.EventId.StartDownLoadYLBTaskNum);
            }
        }
    }
    public void onAdClick()
    {
        Debug.Log("优量宝点击广告了 ");
        Isone += 1;
    }

    public void onAdClose()
    {

        AdManager.Get.isBeReawrd = false;
        AdManager.Get.GetReward();

        AdManager.Get.isBeReawrd = false;
        AdManager.Get.Close();
    }

    public void onVideoComplete() { }

    public void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        AdManager.Get.PostVerify();
    }
}
