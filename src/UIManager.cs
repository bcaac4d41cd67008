/*
 * Caches one panel per BaseUI subtype, keyed by type, and keeps a list of open panels in opening
 * order that is used as a stack. GetPanel finds or instantiates and initialises a panel. OpenUI
 * reparents it to a level node, moves it to the end of the list and opens it. Hiding takes a panel
 * out of the list, and ClearUI also drops the cache entry so that the next GetPanel rebuilds the
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：每种界面只有一个，放在场景的 UIRoot 下，打开的界面记在栈里
/// </summary>
public class UIManager : UnityDoDesSingle<UIManager>
{
    private Dictionary<Type, BaseUI> panels = new Dictionary<Type, BaseUI>();
    private List<BaseUI> stack = new List<BaseUI>();

    private Transform UIRoot
    {
        // UIRoot is looked up by name on every access, so a GameObject named UIRoot must exist
        // whenever a panel is fetched or opened.
        get { return GameObject.Find("UIRoot").transform; }
    }

    /// <summary>
    /// 获取界面，第一次使用时创建（不打开）：先找 UIRoot 下已有的，没有就加载 Resources/UI/类型名 的预设体
    /// </summary>
    public T GetPanel<T>() where T : BaseUI
    {
        BaseUI ui;
        // The null check catches panels that Unity has destroyed, so a destroyed panel is searched
        // for or loaded again instead of being returned.
        if (panels.TryGetValue(typeof(T), out ui) && ui != null)
        {
            return (T)ui;
        }
        T panel = UIRoot.GetComponentInChildren<T>(true);
        if (panel == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), UIRoot);
            panel = go.GetComponent<T>();
            panel.Init();
            // A newly loaded panel starts inactive, while a panel already in the scene keeps its
            // active state.
            go.SetActive(false);
        }
        else
        {
            panel.Init();
        }
        panels[typeof(T)] = panel;
        return panel;
    }

    /// <summary>
    /// 打开界面：放到层级节点下并置顶，入栈
    /// </summary>
    public void OpenUI<T>(BaseUIData data = null, UILevel level = UILevel.Default) where T : BaseUI
    {
        T panel = GetPanel<T>();
        Transform node = UIRoot.Find(level.ToString());
        if (node == null)
        {
            node = UIRoot;
        }
        if (panel.transform.parent != node)
        {
            panel.transform.SetParent(node, false);
        }
        panel.transform.SetAsLastSibling();
        // Removing the panel first keeps each panel at most once in the list, so reopening moves
        // it to the end: opening A, then B, then A again gives [B, A].
        stack.Remove(panel);
        stack.Add(panel);
        panel.Open(data);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void HideUI<T>() where T : BaseUI
    {
        BaseUI ui;
        if (panels.TryGetValue(typeof(T), out ui) && ui != null)
        {
            stack.Remove(ui);
            ui.Hide();
        }
    }

    /// <summary>
    /// 删除界面，下次使用时重新创建
    /// </summary>
    public void ClearUI<T>() where T : BaseUI
    {
        BaseUI ui;
        if (panels.TryGetValue(typeof(T), out ui))
        {
            panels.Remove(typeof(T));
            stack.Remove(ui);
            if (ui != null)
            {
                ui.Clear();
            }
        }
    }

    /// <summary>
    /// 关闭最后打开且仍开着的界面
    /// </summary>
    public void HideStackLastUI()
    {
        // Destroyed panels are dropped first, so the last entry is always a panel that still
        // exists.
        stack.RemoveAll(ui => ui == null);
        if (stack.Count > 0)
        {
            BaseUI ui = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            ui.Hide();
        }
    }
}
