/// <summary>
/// 在线奖励
/// </summary>
public class OnLineAward : UnityDoDesSingle<OnLineAward>
{
    private OnLineNumModel onLineNumModel;
    /// <summary>
    /// 在线奖励数据，第一次使用时从存档读取；赋值不保存，由调用者 JsonTool.Save
    /// </summary>
    public OnLineNumModel OnLineNumModel
    {
        get
        {
            // The first get loads the save file, or a new model when none exists; assigning null
            // makes the next get read the file again.
            if (onLineNumModel == null)
            {
                onLineNumModel = JsonTool.Read<OnLineNumModel>();
            }
            return onLineNumModel;
        }
        set
        {
            onLineNumModel = value;
        }
    }
}
