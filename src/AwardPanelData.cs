using System;

/// <summary>
/// 奖励页面数据
/// </summary>
public class AwardPanelData : BaseUIData
{
    public int hbMoney;//红包奖励
    public int Gold;//金币奖励
    public GetEnmu getEnmu;//领取方式
    public Action GetAction;//领取后执行
    /// <summary>
    /// Used only by Common, before the reward ad is shown.
    /// </summary>
    public Action AdCommonFront;//看广告领取前执行
}
