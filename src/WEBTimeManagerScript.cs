/*
 * Polls a web server about once a second for its Date response header, converts it to local time
 * and stores it in PlayerPrefs as the shared current time read by the check-in and online-award
 * code. Each stored time also advances today's running count of online seconds. When the date
 * moves past the last recorded online day, the count, the session start time and the online award
 * count are reset.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Text.RegularExpressions;
using ProjectMarsh;

public class WEBTimeManagerScript : MonoBehaviour
{

    /// <summary>
    /// 当前时间
    /// </summary>
    public static string CurrentTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurrentTime"))
                return null;

            return PlayerPrefs.GetString("CurrentTime");
        }
        set
        {
            PlayerPrefs.SetString("CurrentTime", value);
        }

    }


    private string timeUrl = "https://www.baidu.com";
    private float timerCD = 1; //CD时间
    private float time;
    private int tempCount;//获取标记
    /// <summary>
    /// 北京时间盒子
    /// </summary>
    public string startTimer_BeiJing;

    private int count;
    /// <summary>
    /// 上次在线时间
    /// </summary>
    public static string LastOnLineTime
    {
        get
        {

            // Stored under the key ListOnLineTime rather than the property's name, and null until
            // RecordTime first writes it.
            if (!PlayerPrefs.HasKey("ListOnLineTime"))
                return null;

            return PlayerPrefs.GetString("ListOnLineTime");
        }
        set
        {
            PlayerPrefs.SetString("ListOnLineTime", value);
        }
    }



    /// <summary>        
    /// 当前在线时间
    /// </summary>
    public static int CurrentOnLineTime
    {
        get
        {
            // A missing key is written as 0 on first read, so this never reports an absent count.
            if (!PlayerPrefs.HasKey("CurrentOnLineTime"))
                PlayerPrefs.SetInt("CurrentOnLineTime", 0);
            return PlayerPrefs.GetInt("CurrentOnLineTime");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentOnLineTime", value);
        }
    }
    /// <summary>
    /// Online seconds already banked when this component woke; SaveOnLineTime adds the current
    /// session's seconds on top of this.
    /// </summary>
    int LastUpLineTimerOnLine;
    private void Awake()
    {
        LastUpLineTimerOnLine = CurrentOnLineTime;
        count = 0;


    }
    void Start()
    {
        UnityEngine.Application.targetFrameRate = 60;
        LastUpLineTimerOnLine = CurrentOnLineTime;

    }



    // Update is called once per frame
    void Update()
    {
        // time accumulates frame time until it passes timerCD (1 second), so a request starts
        // roughly every second. With no network, getServerTime returns without making one.
        if (time > timerCD)//进行网络检测
        {
            getServerTime();
            time = 0;
        }
        else
        {
            time += Time.deltaTime;
        }



    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public void getServerTime()
    {


        if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StartCoroutine(IServerTime(timeUrl));
    }
    /// <summary>
    /// 获取服务器时间协程
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private IEnumerator IServerTime(string url)
    {
        using WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                var dict = www.responseHeaders;
                string key = "DATE";
                // If the request fails or the header is missing, nothing is recorded and the
                // previous CurrentTime stays.
                string value = null;
                if (dict != null && dict.ContainsKey(key))
                {
                    dict.TryGetValue(key, out value);
                }
                if (value == null)
                {
                    UnityEngine.Debug.Log("DATE is null");
                    yield break;
                }
                RecordTime(value);
            }

        }
    }

    /// <summary>
    /// 将GMT时间转换为本地时间
    /// </summary>
    /// <param name="gmt"></param>
    /// <returns></returns>
    public DateTime GMT2Local(string gmt)
    {
        DateTime dt = DateTime.MinValue;
        try
        {
            string pattern = "";
            // A numeric offset such as +0800 takes the zzz pattern after GMT is stripped, a GMT
            // suffix takes the literal pattern, and anything else goes to Convert.ToDateTime.
            // Parse failures are caught and return DateTime.MinValue.
            if (gmt.IndexOf("+0") != -1)
            {
                gmt = gmt.Replace("GMT", "");
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss zzz";
            }
            if (gmt.ToUpper().IndexOf("GMT") != -1)
            {
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
            }
            if (pattern != "")
            {
                dt = DateTime.ParseExact(gmt, pattern, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AdjustToUniversal);
                dt = dt.ToLocalTime();
            }
            else
            {
                dt = Convert.ToDateTime(gmt);
            }
        }
        catch
        {
        }
        return dt;
    }





    /// <summary>
    /// 记录网络时间
    /// </summary>
    /// <param name="_value"></param>
    public void RecordTime(string _value)
    {
        // Stored as "yyyy/MM/dd HH:mm:ss" whatever the device culture, so GetTimeSqite can split
        // this string into integers on spaces, slashes and colons.
        CurrentTime = GMT2Local(_value).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        // count marks the first recording since Awake; that time becomes the session start that
        // SaveOnLineTime measures from.
        if (count == 0)
        {
            startTimer_BeiJing = CurrentTime;
            count = 1;
        }
        // On the very first recording there is no last online time to compare, so it is simply set
        // to now.
        if (LastOnLineTime != null && CurrentTime != null)
        {
            IsTwoDay();
        }
        else if (LastOnLineTime == null)
        {
            LastOnLineTime = CurrentTime;
        }

        if (CurrentTime != null)
        {
            SaveOnLineTime();
        }
    }


    /// <summary>
    /// 判断是否是第二天
    /// </summary>
    public void IsTwoDay()
    {
        // A new day clears the online seconds, the banked baseline and the claimed online awards,
        // and restarts the session clock from now.
        if (WeatherSetSinginDay())
        {
            CurrentOnLineTime = 0;
            LastUpLineTimerOnLine = 0;
            startTimer_BeiJing = CurrentTime;
            OnLineTimeManagerScript.OnLineGetAwardCount = 0;
            LastOnLineTime = CurrentTime;
        }
    }
    /// <summary>
    /// 判断是否可以重置签到为第一天
    /// </summary>
    /// <returns></returns>
    public bool WeatherSetSinginDay()
    {
        string Current = CurrentTime;
        string Last = LastOnLineTime;
        int[] CurrentArray = GetTimeSqite(Current);
        int[] LastArray = GetTimeSqite(Last);
        // Same split as the check-in check: only year, month and day are compared, and any one
        // larger than its last-online value counts as a new day.
        for (int i = 0; i < CurrentArray.Length - 3; i++)
        {
            if (CurrentArray[i] > LastArray[i])
                return true;
        }
        return false;
    }
    static int[] GetTimeSqite(string _str)
    {

        string pattern = @"[ ]|[/]|[:]";
        string[] ss = Regex.Split(_str, pattern);
        int[] times = new int[ss.Length];
        for (int i = 0; i < ss.Length; i++)
        {

            times[i] = int.Parse(ss[i]);
        }
        return times;
    }




    /// <summary>
    /// 保存当前连线时间
    /// </summary>
    private void SaveOnLineTime()
    {
        // Stops updating once the count is past 1800 seconds.
        if (CurrentOnLineTime > 1800)
            return;
        int[] td_Current = GetTimeSqite(CurrentTime);
        int[] td_Begin = GetTimeSqite(startTimer_BeiJing);
        // Indices 3 to 5 are hour, minute and second. Example: start 10:00:00 (36000 s), now
        // 10:02:30 (36150 s) and 300 banked gives 450.
        int current_sec = CountSec(td_Current[3], td_Current[4], td_Current[5]);
        int begin_sec = CountSec(td_Begin[3], td_Begin[4], td_Begin[5]);
        CurrentOnLineTime = current_sec - begin_sec + LastUpLineTimerOnLine;
    }
    private int CountSec(int hour, int minute, int sec)
    {
        return (hour * 60 + minute) * 60 + sec;
    }



}
