/*
 * Supplies network time for offline-duration and day-change checks and stores times in PlayerPrefs
 * as yyyy-MM-dd HH:mm:ss text. GetCurrtime is a coroutine that hands the time it finds to a
 * callback. Up, Off and IsSameDate each start it on this MonoBehaviour and then read or write the
 * OffLineTime and UpLoginTime keys. Pausing or quitting writes OffLineTime from the device clock
 * without a request. SetUpLogintime stores currTime, which only IsSameDate updates, so it records
 * the time of the last date check.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 网络时间：离线时长、是否同一天、上次登入时间。
/// 时间取苏宁接口的 sysTime2，取不到用百度应答头的 Date，再取不到用设备时钟。
/// </summary>
public class OffLineTimer : UnityDoDesSingle<OffLineTimer>
{
    const string OffTimeKey = "OffLineTime";
    const string LoginTimeKey = "UpLoginTime";
    const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// 苏宁时间接口的应答
    /// </summary>
    [Serializable]
    public class WebTime
    {
        public string sysTime2;
    }

    /// <summary>
    /// 最近一次判断日期时取到的时间
    /// </summary>
    DateTime currTime = DateTime.Now;

    /// <summary>
    /// 获取网络时间
    /// </summary>
    public IEnumerator GetCurrtime(Action<DateTime> action)
    {
        DateTime time;
        WWW www = new WWW("http://quan.suning.com/getSysTime.do");
        yield return www;
        // The fallback runs both on a transport error and on a body that does not give a parsable
        // date.
        if (!string.IsNullOrEmpty(www.error) || !TryWebTime(www.text, out time))
        {
            WWW baiduwww = new WWW("https://www.baidu.com");
            yield return baiduwww;
            string urlTime = null;
            if (string.IsNullOrEmpty(baiduwww.error) && baiduwww.responseHeaders != null)
            {
                baiduwww.responseHeaders.TryGetValue("DATE", out urlTime);
            }
            // If Baidu also fails, or its header cannot be parsed by GMT2Local, the device clock
            // is used.
            time = urlTime == null ? DateTime.Now : GMT2Local(urlTime);
        }
        action?.Invoke(time);
    }

    static bool TryWebTime(string text, out DateTime time)
    {
        time = DateTime.Now;
        try
        {
            // A body that is not JSON makes JsonUtility throw, which is caught and counted as
            // failure; a missing sysTime2 makes TryParse fail. The text is parsed with the current
            // culture.
            return DateTime.TryParse(JsonUtility.FromJson<WebTime>(text).sysTime2, out time);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// 将GMT时间（"… GMT" 或 "… +0800"）转换为本地时间，解析不了时返回设备时间
    /// </summary>
    public static DateTime GMT2Local(string gmt)
    {
        DateTime dt;
        // Both formats are read as universal time and then converted to local time. "r" matches
        // RFC1123 headers ending in GMT, and the second form accepts a numeric offset such as
        // +0800, which is applied before the conversion.
        return DateTime.TryParseExact(gmt, new[] { "r", "ddd, dd MMM yyyy HH':'mm':'ss zzz" }, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out dt) ? dt.ToLocalTime() : DateTime.Now;
    }

    /// <summary>
    /// 上线：回调距上次 Off 记下的时间过去的分钟数（没有记录时为 0）
    /// </summary>
    public void Up(Action<double> action)
    {
        StartCoroutine(GetCurrtime((DateTime now) =>
        {
            DateTime off;
            // A missing or unparsable OffLineTime gives 0 minutes. If the device-clock time
            // written on pause is later than the network time, the result is negative.
            action?.Invoke(Read(OffTimeKey, out off) ? (now - off).TotalMinutes : 0);
        }));
    }

    /// <summary>
    /// 下线：记下当前时间
    /// </summary>
    public void Off()
    {
        StartCoroutine(GetCurrtime((DateTime now) =>
        {
            PlayerPrefs.SetString(OffTimeKey, now.ToString(TimeFormat));
        }));
    }

    /// <summary>
    /// 切到后台、退出时按设备时钟记下下线时间
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Written at once from DateTime.Now, so the record exists without any coroutine
            // running.
            PlayerPrefs.SetString(OffTimeKey, DateTime.Now.ToString(TimeFormat));
        }
    }

    void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

    /// <summary>
    /// 今天和上次登入是否同一天（没有登入记录算同一天）
    /// </summary>
    public void IsSameDate(Action<bool> action)
    {
        StartCoroutine(GetCurrtime((DateTime now) =>
        {
            currTime = now;
            DateTime last;
            // Only the calendar date is compared, so 23:59 and 00:01 of the next day are different
            // days. With no record the result is true and nothing is written here.
            bool same = !Read(LoginTimeKey, out last) || last.Date == now.Date;
            // 换日只报一次：登入时间随即记为今天
            if (!same)
            {
                SetUpLogintime();
            }
            action?.Invoke(same);
        }));
    }

    /// <summary>
    /// 记下这次登入时间
    /// </summary>
    public void SetUpLogintime()
    {
        // currTime starts as DateTime.Now when the object is created, so calling this before any
        // IsSameDate stores device time.
        PlayerPrefs.SetString(LoginTimeKey, currTime.ToString(TimeFormat));
    }

    public static string GetUpLogintime()
    {
        return PlayerPrefs.GetString(LoginTimeKey, "");
    }

    static bool Read(string key, out DateTime time)
    {
        // Only text in exactly TimeFormat parses; any other stored value returns false.
        return DateTime.TryParseExact(PlayerPrefs.GetString(key, ""), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
    }
}
