/*
 * Keeps the daily check-in state in PlayerPrefs: the number of days claimed (0 when unset) and the
 * time of the last claim. It also tells whether the calendar day has moved on since that claim,
 * measured against the shared web time.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class SingManagerScript : WEBTimeManagerScript
{

    public static int SingInNumber
    {
        get
        {

            if (PlayerPrefs.HasKey("SingInNumber"))
            {
                return PlayerPrefs.GetInt("SingInNumber");
            }
            else
            {

                return 0;
            }

        }
        set
        {
            PlayerPrefs.SetInt("SingInNumber", value);
        }
    }
    public static string LastSingInTime
    {
        get
        {
            if (!PlayerPrefs.HasKey("LastSingInTime"))
            {
                Debug.Log("当前时间未初始化");
                return null;
            }

            return PlayerPrefs.GetString("LastSingInTime");

        }
        set
        {
            PlayerPrefs.SetString("LastSingInTime", value);
        }
    }



    /// <summary>
    /// 判断是否可以重置签到为第一天
    /// </summary>
    /// <returns></returns>
    public static bool WeatherSinginDay()
    {
        string Current = WEBTimeManagerScript.CurrentTime;
        string Last = LastSingInTime;
        int[] CurrentArray = GetTimeSqite(Current);
        int[] LastArray = GetTimeSqite(Last);
        // Both times are "yyyy/MM/dd HH:mm:ss", so the split gives six numbers and the loop reads
        // only year, month and day. It returns true once any of these is larger than the last
        // claim's, e.g. day 10 against day 9. Callers test SingInNumber == 0 first, because
        // LastSingInTime is null before any claim.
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

}
