/// <summary>
/// 任务条件：conditionSign 为 "play"、"adv"、"turntable"、"upgrade"
/// </summary>
[System.Serializable]
public class TaskCondition
{
    public string conditionSign;//条件标记
    public int targetAmount;//目标数量
    public int currAmount;//当前进度
}
