/*
 * One Musicshootlevel table row, filled by LoadStaticData.getData through the label indexer.
 * Unknown labels are ignored, and exp parses with invariant culture, so '.' is the decimal
 * separator.
 */
using UnityEngine;

public class MusicshootlevelDataAuto :  IReader
{
    /// <summary>
    /// 关卡id
    /// </summary>
    /// 关卡id
    public int id;
    /// <summary>
    /// 关卡奖励经验
    /// </summary>
    /// 关卡奖励经验
    public float exp;

    public string this[string label]
    {
        set 
        {
            switch (label)
            {
                case "id":
                    id = int.Parse(value);
                    break;
                case "exp":
                    exp=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }
        }
    }
}
