/// <summary>
/// 任务进度事件：标记和数量
/// </summary>
public class TaskArgs
{
    public string sign;
    public int amount;
}
