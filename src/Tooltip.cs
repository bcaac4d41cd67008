/*
 * Logs the text, then adds a Text child showing it under the object named UIRoot and destroys that
 * child after two seconds; with no UIRoot found, only the log line remains.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕提示：在 UIRoot 最上层显示一条文字，2 秒后消失
/// </summary>
public static class Tooltip
{
    public static void ShowTooltip(string str)
    {
        Debug.Log("提示：" + str);
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            return;
        }
        GameObject go = new GameObject("Tooltip");
        go.transform.SetParent(root.transform, false);
        go.AddComponent<Text>().text = str;
        Object.Destroy(go, 2f);
    }
}
