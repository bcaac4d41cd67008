/*
 * Reports ad, feature and level events to Umeng Analytics. A feature calls SetEventId before
 * requesting a rewarded video. SendAdEvent then logs RewardVideo with that feature as its label,
 * and SendEvent() logs the feature's own event and clears it.
 */
using UnityEngine;

/// <summary>
/// 统计：把广告、功能和关卡事件报给友盟
/// </summary>
public class StatisticsManager : UnityDoDesSingle<StatisticsManager>
{
    /// <summary>
    /// 请求下一次激励视频的功能
    /// </summary>
    private StatisticsConfig.EventId? eventId;

    /// <summary>
    /// 初始化统计：渠道为设备渠道，会话间隔 seconds 秒
    /// </summary>
    public void Init(int seconds)
    {
        Umeng.Analytics.Start(Tool.GetChannelName());
        // Seconds are converted to milliseconds as a long; for example, 30 becomes 30000.
        Umeng.Analytics.SetContinueSessionMillis(seconds * 1000L);
    }

    /// <summary>
    /// 设置事件ID：记下请求下一次广告的功能
    /// </summary>
    public void SetEventId(StatisticsConfig.EventId id)
    {
        eventId = id;
    }

    /// <summary>
    /// 激励视频奖励到账
    /// </summary>
    public void SendAdEvent()
    {
        // eventId is not cleared here, so the label remains for a later SendEvent; with no feature
        // set, the label is an empty string.
        Umeng.Analytics.Event(StatisticsConfig.EventId.RewardVideo.ToString(), eventId.HasValue ? eventId.Value.ToString() : "");
    }

    /// <summary>
    /// 上报请求广告的功能事件，之后清除
    /// </summary>
    public void SendEvent()
    {
        if (eventId.HasValue)
        {
            SendEvent(eventId.Value);
            // Clearing after sending stops a later ad from being reported under this feature; a
            // second call without SetEventId sends nothing.
            eventId = null;
        }
    }

    public void SendEvent(StatisticsConfig.EventId id)
    {
        Debug.Log("统计事件：" + id);
        Umeng.Analytics.Event(id.ToString());
    }

    /// <summary>
    /// 插屏全屏视频展示
    /// </summary>
    public void SendSceneAdEvent()
    {
        SendEvent(StatisticsConfig.EventId.FullScreenVideo);
    }

    public void StartLevel(int level)
    {
        Umeng.Analytics.StartLevel(level.ToString());
    }

    public void FinishLevel(int level)
    {
        Umeng.Analytics.FinishLevel(level.ToString());
    }

    public void FailLevel(int level)
    {
        Umeng.Analytics.FailLevel(level.ToString());
    }
}
