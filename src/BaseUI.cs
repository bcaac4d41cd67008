using UnityEngine;

/// <summary>
/// 界面基类，由 UIManager 创建、打开、关闭和删除
/// </summary>
public abstract class BaseUI : MonoBehaviour
{
    /// <summary>
    /// 此UI本体预设体名（默认为类型名，UIManager 按类型名加载）
    /// </summary>
    public virtual string UIPrefabName => GetType().Name;

    /// <summary>
    /// UI描述
    /// </summary>
    public virtual string UIDescribe => "";

    /// <summary>
    /// 初始化，创建后调用一次
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// UI打开的时候调用
    /// </summary>
    public virtual void Open(BaseUIData data = null)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// UI被关闭的时候调用
    /// </summary>
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// UI被主动移除
    /// </summary>
    public virtual void Clear()
    {
        Destroy(gameObject);
    }
}
