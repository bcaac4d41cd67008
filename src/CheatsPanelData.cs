/// <summary>
/// 秘籍页面数据
/// </summary>
public class CheatsPanelData : BaseUIData
{
    public bool IHave;//是否已开启权限
}
