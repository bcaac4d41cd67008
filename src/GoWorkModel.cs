using System;

/// <summary>
/// 打工数据，每天重置为新对象
/// </summary>
[Serializable]
public class GoWorkModel
{
    /// <summary>
    /// 是否正在打工
    /// </summary>
    public bool isWork;
    /// <summary>
    /// 今日剩余打工次数
    /// </summary>
    public int goWorkNum = 3;//每天3次
    /// <summary>
    /// 打工完成时间（DateTime 文本）
    /// </summary>
    public string Accomplish = "";
}
