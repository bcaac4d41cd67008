/*
 * Stores in PlayerPrefs how many online rewards have been claimed. Reading it first writes 0 if
 * the key is missing.
 */
using UnityEngine;

public class OnLineTimeManagerScript : WEBTimeManagerScript
{
    public static int OnLineGetAwardCount
    {
        get
        {
            if (!PlayerPrefs.HasKey("OnLineGetAwardCount"))
            {
                PlayerPrefs.SetInt("OnLineGetAwardCount", 0);
            }
            return PlayerPrefs.GetInt("OnLineGetAwardCount");
        }
        set
        {
            PlayerPrefs.SetInt("OnLineGetAwardCount", value);
        }
    }
}
