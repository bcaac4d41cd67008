/*
 * Static helpers for coroutine delays, a counting animation for text and sliders, currency and
 * time formatting, and Android calls into com.solrezo.install.Tool for device id, channel and
 * installed-app count. The delay helpers are plain IEnumerators that run only when a MonoBehaviour
 * starts them, while NumWalk starts its own coroutine on the Text component.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 常用工具
/// </summary>
public static class Tool
{
    /// <summary>
    /// 延时执行
    /// </summary>
    public static IEnumerator DelayedAction(Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }

    /// <summary>
    /// 延时显示物体
    /// </summary>
    public static IEnumerator DelayedOpenGo(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(true);
    }

    /// <summary>
    /// 数字滚动：from 立即变为 to，文本和进度条在 1/speed 秒内从旧值走到 to，走完后（之后的帧）执行 done
    /// </summary>
    public static void NumWalk(ref float from, Text text, float to, float speed, Slider slider, Action done)
    {
        text.StartCoroutine(Walk(from, text, to, speed, slider, done));
        // The caller's value moves to the target at once while the animation catches up. A second
        // call during a walk therefore starts from the new value, and both coroutines keep writing
        // the text until each finishes.
        from = to;
    }

    private static IEnumerator Walk(float from, Text text, float to, float speed, Slider slider, Action done)
    {
        float t = 0;
        while (t < 1)
        {
            yield return null;
            // t grows by speed per second, so speed 2 at 60 fps takes about 30 frames. The first
            // update comes one frame after the call, the last one lands exactly on to, and speed
            // must be positive for the walk to finish.
            t = Mathf.Min(1, t + speed * Time.deltaTime);
            float value = Mathf.Lerp(from, to, t);
            text.text = value.ToString("0");
            if (slider != null)
            {
                slider.value = value;
            }
        }
        done?.Invoke();
    }

    /// <summary>
    /// 红包币换算成元：10000 红包币 = 1 元，保留两位小数
    /// </summary>
    public static string ConvertRMB(int num)
    {
        // Computed in double and narrowed to float; for example, 12345 becomes 1.2345 and prints
        // 1.23.
        return ((float)(num * 0.0001)).ToString("0.00");
    }

    /// <summary>
    /// 将秒数转换为 m:ss 格式，如 153 -> "2:33"，负数按 0
    /// </summary>
    public static string TimeConversion(float num)
    {
        // Fractions are truncated, so 59.9 gives 0:59, and minutes are not wrapped into hours, so
        // 3700 gives 61:40.
        int s = Mathf.Max(0, (int)num);
        return string.Format("{0}:{1:00}", s / 60, s % 60);
    }

    private static AndroidJavaClass InstallTool
    {
        // A new AndroidJavaClass handle is created on each access.
        get { return new AndroidJavaClass("com.solrezo.install.Tool"); }
    }

    /// <summary>
    /// 设备id
    /// </summary>
    public static string GetAppDevice_id()
    {
        return InstallTool.CallStatic<string>("getDeviceId", YlbAdManager.GetActivity());
    }

    /// <summary>
    /// 渠道名
    /// </summary>
    public static string GetChannelName()
    {
        return InstallTool.CallStatic<string>("getChannelName", YlbAdManager.GetActivity());
    }

    /// <summary>
    /// 手机上已安装的应用数量
    /// </summary>
    public static int GetAppSumNum()
    {
        return InstallTool.CallStatic<int>("getAppSumNum", YlbAdManager.GetActivity());
    }

    /// <summary>
    /// 转文件：把文本写到 persistentDataPath/Zhuanwenjian.txt
    /// </summary>
    public static void Zhuanwenjian(string text)
    {
        string path = Path.Combine(Application.persistentDataPath, "Zhuanwenjian.txt");
        File.WriteAllText(path, text);
        Debug.Log("已转成文件：" + path);
    }
}
