using UnityEngine;

/// <summary>
/// One song row. The block, time, posX and keep columns are kept as raw strings, and their users
/// parse them.
/// </summary>
public class SonglistDataAuto :  IReader
{
    /// <summary>
    /// 序号
    /// </summary>
    /// 序号
    public int id;
    /// <summary>
    /// 歌名
    /// </summary>
    /// 歌名
    public string songname;
    /// <summary>
    /// 音乐时间
    /// </summary>
    /// 音乐时间
    public int songtime;
    /// <summary>
    /// 最高分
    /// </summary>
    /// 最高分
    public int maxscore;
    /// <summary>
    /// 锁的状态（0解锁，1锁）
    /// </summary>
    /// 锁的状态（0解锁，1锁）
    public int Lockstate;
    /// <summary>
    /// 解锁需要打到的关卡
    /// </summary>
    /// 解锁需要打到的关卡
    public int locklevel;
    /// <summary>
    /// 方块1种类
    /// </summary>
    /// 方块1种类
    public string block1;
    /// <summary>
    /// 方块1生成时间
    /// </summary>
    /// 方块1生成时间
    public string time1;
    /// <summary>
    /// 方块1左右位置
    /// </summary>
    /// 方块1左右位置
    public string posX1;
    /// <summary>
    /// 方块1持续时间
    /// </summary>
    /// 方块1持续时间
    public string keep1;
    /// <summary>
    /// 方块2种类
    /// </summary>
    /// 方块2种类
    public string block2;
    /// <summary>
    /// 方块2生成时间
    /// </summary>
    /// 方块2生成时间
    public string time2;
    /// <summary>
    /// 方块2左右位置
    /// </summary>
    /// 方块2左右位置
    public string posX2;
    /// <summary>
    /// 方块2持续时间
    /// </summary>
    /// 方块2持续时间
    public string keep2;
    /// <summary>
    /// 方块3种类
    /// </summary>
    /// 方块3种类
    public string block3;
    /// <summary>
    /// 方块3生成时间
    /// </summary>
    /// 方块3生成时间
    public string time3;
    /// <summary>
    /// 方块3左右位置
    /// </summary>
    /// 方块3左右位置
    public string posX3;
    /// <summary>
    /// 方块3持续时间
    /// </summary>
    /// 方块3持续时间
    public string keep3;
    /// <summary>
    /// 方块1速度
    /// </summary>
    /// 方块1速度
    public float speed1;
    /// <summary>
    /// 方块2速度
    /// </summary>
    /// 方块2速度
    public float speed2;
    /// <summary>
    /// 方块3速度
    /// </summary>
    /// 方块3速度
    public float speed3;

    /// <summary>
    /// Labels must match the header exactly, including case, as in "Lockstate" and "posX1". A
    /// header spelled any other way leaves its field at the default value without any error.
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
                case "songname":
                    // Text cells cannot contain a comma or a line break, because rows are split on
                    // '\r' and cells on ','. Any list inside one cell needs another separator.
                    songname=value;
                    break;
                case "songtime":
                    songtime=int.Parse(value);
                    break;
                case "maxscore":
                    maxscore=int.Parse(value);
                    break;
                case "Lockstate":
                    Lockstate=int.Parse(value);
                    break;
                case "locklevel":
                    locklevel=int.Parse(value);
                    break;
                // The block, time, posX and keep values are stored unparsed. They are under the
                // same rule: no commas and no line breaks.
                case "block1":
                    block1=value;
                    break;
                case "time1":
                    time1=value;
                    break;
                case "posX1":
                    posX1=value;
                    break;
                case "keep1":
                    keep1=value;
                    break;
                case "block2":
                    block2=value;
                    break;
                case "time2":
                    time2=value;
                    break;
                case "posX2":
                    posX2=value;
                    break;
                case "keep2":
                    keep2=value;
                    break;
                case "block3":
                    block3=value;
                    break;
                case "time3":
                    time3=value;
                    break;
                case "posX3":
                    posX3=value;
                    break;
                case "keep3":
                    keep3=value;
                    break;
                case "speed1":
                    speed1=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "speed2":
                    speed2=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "speed3":
                    speed3=float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }
        }
    }
}
