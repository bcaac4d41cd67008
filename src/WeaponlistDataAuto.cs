using UnityEngine;

/// <summary>
/// One weapon row: its unlock price, gold and experience multipliers, life, fire sound and
/// description.
/// </summary>
public class WeaponlistDataAuto :  IReader
{
    /// <summary>
    /// 物品序号
    /// </summary>
    /// 物品序号
    public int id;
    /// <summary>
    /// 物品名
    /// </summary>
    /// 物品名
    public string weapon;
    /// <summary>
    /// 物品不解锁的线
    /// </summary>
    /// 物品不解锁的线
    public int gun;
    /// <summary>
    /// 解锁所需金币
    /// </summary>
    /// 解锁所需金币
    public int gold;
    /// <summary>
    /// 金币加成倍数
    /// </summary>
    /// 金币加成倍数
    public float goldatt;
    /// <summary>
    /// 经验加成倍数
    /// </summary>
    /// 经验加成倍数
    public float expatt;
    /// <summary>
    /// 生命值数量
    /// </summary>
    /// 生命值数量
    public int lifeatt;
    /// <summary>
    /// 属性描述
    /// </summary>
    /// 属性描述
    public string attdescript;
    /// <summary>
    /// 射击方式
    /// </summary>
    /// 射击方式
    public string aim;
    /// <summary>
    /// 开枪音效
    /// </summary>
    /// 开枪音效
    public string Gunfiremusic;

    /// <summary>
    /// Called once per header column. The label text must equal the case names exactly. Unknown
    /// columns are ignored. The id, gun, gold and lifeatt cells must be integers, and goldatt and
    /// expatt must be numbers, or the load throws.
    /// </summary>
    public string this[string label]
    {
        set 
        {
            switch (label)
            {
                case "id":
                    id = int.Parse(value);
                    break;
                case "weapon":
                    weapon=value;
                    break;
                case "gun":
                    gun=int.Parse(value);
                    break;
                case "gold":
                    gold=int.Parse(value);
                    break;
                case "goldatt":
                    goldatt=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "expatt":
                    expatt=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "lifeatt":
                    lifeatt=int.Parse(value);
                    break;
                // The description cell cannot hold a comma or a line break, because the loader
                // splits rows and cells on those characters.
                case "attdescript":
                    attdescript=value;
                    break;
                case "aim":
                    aim=value;
                    break;
                case "Gunfiremusic":
                    Gunfiremusic=value;
                    break;
            }
        }
    }
}
