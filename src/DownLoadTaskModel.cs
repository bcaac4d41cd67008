/// <summary>
/// Saved task state: deadline text, the AdId flag and the app count taken at start.
/// </summary>
public class DownLoadTaskModel
{
    /// <summary>
    /// 任务到期时间
    /// </summary>
    public string dueDataTime = "";
    public bool AdId = false;
    public int AppNum = 0;
}
