/*
 * Static task tables keyed by task id. The principal tasks use ids 1 to 15, with play_target_num
 * rising from 5 to 2000 and 60 awardGold each. The daily tasks use ids 102 to 109 and set
 * turntable, play or ad targets. In every entry the key equals the id field, so a lookup by key
 * and the stored object's id always agree.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The dictionaries are public static mutable fields, so one instance is shared for the whole run
/// and any code can add, remove or alter entries.
/// </summary>
public static class Config 
{ 
    //任务
    public static Dictionary<int, TaskTest> PrincipalTaskDic = new Dictionary<int, TaskTest>() { 
        { 1,new TaskTest { id=1,describe="锻炼5次",play_target_num=5,awardGold=60 } },
        { 2,new TaskTest { id=2,describe="锻炼10次",play_target_num=10,awardGold=60 } },
        { 3,new TaskTest { id=3,describe="锻炼20次",play_target_num=20,awardGold=60 } },
        { 4,new TaskTest { id=4,describe="锻炼30次",play_target_num=30,awardGold=60 } },
        { 5,new TaskTest { id=5,describe="锻炼40次",play_target_num=40,awardGold=60} },
        { 6,new TaskTest { id=6,describe="锻炼50次",play_target_num=50,awardGold=60 } },
        { 7,new TaskTest { id=7,describe="锻炼60次",play_target_num=60,awardGold=60} },
        { 8,new TaskTest { id=8,describe="锻炼80次",play_target_num=80,awardGold=60} },
        { 9,new TaskTest { id=9,describe="锻炼100次",play_target_num=100,awardGold=60 } },
        { 10,new TaskTest { id=10,describe="锻炼150次",play_target_num=150,awardGold=60} },
        { 11,new TaskTest { id=11,describe="锻炼200次",play_target_num=200,awardGold=60 } },
        { 12,new TaskTest { id=12,describe="锻炼300次",play_target_num=300 ,awardGold=60} },
        { 13,new TaskTest { id=13,describe="锻炼500次",play_target_num=500 ,awardGold=60 } },
        { 14,new TaskTest { id=14,describe="锻炼1000次",play_target_num=1000 ,awardGold=60} },
        { 15,new TaskTest { id=15,describe="锻炼2000次",play_target_num=2000 ,awardGold=60 } },

    };

    /// <summary>
    /// Each daily entry sets exactly one target field: turntable_target_num for 102 and 103,
    /// play_target_num for 104 to 106, and adv_target_num for 107 to 109. Entries 104 and 108 pay
    /// 160 rather than 50 or 60, and they are the only ones with isMustLookAds set.
    /// </summary>
    public static Dictionary<int, TaskTest> EverydayTaskDic = new Dictionary<int, TaskTest>() {
        { 102,new TaskTest { id=102,describe="玩大转盘5次",turntable_target_num=5,awardGold=50} },
        { 103,new TaskTest { id=103,describe="玩大转盘10次",turntable_target_num=10,awardGold=50} },
        { 104,new TaskTest { id=104,describe="今日过5关",play_target_num=5 ,awardGold=160,isMustLookAds=true} },
        { 105,new TaskTest { id=105,describe="今日过10关",play_target_num=10,awardGold=50} },
        { 106,new TaskTest { id=106,describe="今日过30关",play_target_num=30,awardGold=50} },
        { 107,new TaskTest { id=107,describe="今日看视频1次",adv_target_num=1,awardGold=60} },
        { 108,new TaskTest { id=108,describe="今日看视频5次",adv_target_num=5,awardGold=160,isMustLookAds=true} },
        { 109,new TaskTest { id=109,describe="今日看视频10次",adv_target_num=10,awardGold=50} },
    };
}
