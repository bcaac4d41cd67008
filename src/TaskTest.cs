using UnityEngine;

/// <summary>
/// Task definition. In Config each entry sets one target counter and leaves the others at 0.
/// </summary>
[System.Serializable]
public class TaskTest 
{
    public  int id;
    public string describe;//描述
    public int play_target_num = 0;//进入游戏次数
    public int upgrade_target_num = 0; //进入转换器次数
    public int adv_target_num = 0; // 观看次数
    public int turntable_target_num = 0; // 转盘
    public int awardGold = 0;   // 奖杯  
    public int hbMoney;//现金奖励
    public bool isMustLookAds;//是否必看视频


}
