/*
 * One Passtoexpgold table row, filled by LoadStaticData.getData, which calls the label indexer
 * once per column. It holds an id plus experience and gold rewards for three star tiers, with
 * experience as float and gold as int.
 */
using UnityEngine;

public class PasstoexpgoldDataAuto :  IReader
{
    /// <summary>
    /// 类型
    /// </summary>
    /// 类型
    public int id;
    /// <summary>
    /// 一星奖励经验
    /// </summary>
    /// 一星奖励经验
    public float easystarexp;
    /// <summary>
    /// 二星奖励经验
    /// </summary>
    /// 二星奖励经验
    public float normalstarexp;
    /// <summary>
    /// 三星奖励经验
    /// </summary>
    /// 三星奖励经验
    public float hardstarexp;
    /// <summary>
    /// 一星奖励金币
    /// </summary>
    /// 一星奖励金币
    public int easystargold;
    /// <summary>
    /// 二星奖励金币
    /// </summary>
    /// 二星奖励金币
    public int normalstargold;
    /// <summary>
    /// 三星奖励金币
    /// </summary>
    /// 三星奖励金币
    public int hardstargold;

    public string this[string label]
    {
        set 
        {
            // Labels must match field names exactly, including case; any other label is ignored
            // and leaves that field at its default. Float columns use invariant culture, so '1.5'
            // reads the same on every device locale. Int columns throw on text such as '1.5'.
            switch (label)
            {
                case "id":
                    id = int.Parse(value);
                    break;
                case "easystarexp":
                    easystarexp=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "normalstarexp":
                    normalstarexp=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "hardstarexp":
                    hardstarexp=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "easystargold":
                    easystargold=int.Parse(value);
                    break;
                case "normalstargold":
                    normalstargold=int.Parse(value);
                    break;
                case "hardstargold":
                    hardstargold=int.Parse(value);
                    break;
            }
        }
    }
}
