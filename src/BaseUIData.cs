/// <summary>
/// 界面打开时传入的数据基类
/// </summary>
public class BaseUIData
{
}
