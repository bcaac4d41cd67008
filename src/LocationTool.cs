using System;

/// <summary>
/// 判断玩家所在地能否开启应用下载任务
/// </summary>
public class LocationTool : UnityDoDesSingle<LocationTool>
{
    /// <summary>
    /// 所在地能否开启下载任务（由 GetCanOpenDownLoadTask 算出）
    /// </summary>
    public bool IsCanOpenDownLoadTask { get; private set; }

    public void GetCanOpenDownLoadTask()
    {
        // 所在地取设备时区：东八区（北京时间）才开启下载任务
        IsCanOpenDownLoadTask = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now) == TimeSpan.FromHours(8);
    }
}
