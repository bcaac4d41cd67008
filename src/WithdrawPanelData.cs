/// <summary>
/// 提现页面数据
/// </summary>
public class WithdrawPanelData : BaseUIData
{
    public bool isOne;//是否新手第一次提现（显示引导手指）
}
