using UnityEngine;

/// <summary>
/// 主页UI
/// </summary>
public class HomeUI : BaseUI
{
    /// <summary>
    /// 此UI本体预设体名
    /// </summary>
    public override string UIPrefabName
    {
        get { return "HomeUI"; }
    }

    /// <summary>
    /// UI描述
    /// </summary>
    public override string UIDescribe => "";
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // Each override calls the BaseUI method first, so the base handling for that step still
        // runs. These overrides only add a log line.
        base.Init();
        Debug.Log("UI初始化了额 ");
    }
    /// <summary>
    /// UI被主动移除
    /// </summary>

    public override void Clear()
    {
        base.Clear();
        Debug.Log("被删除");
    }
    /// <summary>
    /// UI被关闭的时候调用
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        Debug.Log("被关闭");
    }
    /// <summary>
    /// UI打开的时候调用
    /// </summary>
    public override void Open(BaseUIData data)
    {
        base.Open(data);
        Debug.Log("被打开");
    }
}
