/// <summary>
/// 界面层级：UIManager 把界面放到 UIRoot 下同名的节点里
/// </summary>
public enum UILevel
{
    Default,
    Middle
}
