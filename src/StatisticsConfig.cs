/// <summary>
/// 统计配置
/// </summary>
public static class StatisticsConfig
{
    /// <summary>
    /// 友盟事件id
    /// </summary>
    public enum EventId
    {
        /// <summary>
        /// Member names are sent to Umeng through ToString, so renaming a member changes the
        /// reported event id.
        /// </summary>
        RewardVideo,//激励视频奖励（标签为请求广告的功能）
        FullScreenVideo,//插屏全屏视频
        UpgradeVideo,//升级视频
        TimeJobVideo,//打工视频
        LuckyDrawVideo,//转盘视频
        OfflineGoldVideo,//离线收益视频
        CheckinOnlineVideo,//在线奖励视频
        HBVideo,//红包视频
        PassHBCoinVideo,//过关红包多倍视频
        WinThreeTimesGold,//胜利三倍金币视频
        FailThreeTimesGold,//失败三倍金币视频
        DailyCheckinVideo,//签到视频
        WithdrawVideo,//提现视频
        DownLoadTaskNum,//下载任务完成次数
        KS_DownLoadTaskNum,//快手下载任务完成次数
        YLB_DownLoadTaskNum,//优量宝下载任务完成次数
        StartDownLoadYLBTaskNum//开始优量宝下载任务次数
    }
}
