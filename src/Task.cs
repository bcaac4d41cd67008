using System.Collections.Generic;

/// <summary>
/// 任务数据
/// </summary>
[System.Serializable]
public class Task
{
    public int id;
    public string describe;//描述
    /// <summary>
    /// The displayed progress is summed over all conditions.
    /// </summary>
    public List<TaskCondition> condition = new List<TaskCondition>();//完成条件
    public int awardGold;//金币奖励
    public int hbMoney;//红包奖励
    public bool isGet;//是否已领取
}
