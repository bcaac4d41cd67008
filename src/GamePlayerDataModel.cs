using ProjectMarsh;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player save data kept in plain public fields so JsonTool can serialise them.
/// </summary>
public class GamePlayerDataModel
{


    public int gold;

    public int HBMoney;//红包数量或者金币数量
    public int DayBuyHBMoney;//当日购买花费多少红包

    public int LevelGrade;


    public int CurrRoleIndex;//当前角色

    public bool isMax;//判断是否是满级

    public List<RoleDataModel> RoleS;

    public AwardMultiplicityNum awardMultiplicityNumData;

    public string Token;//服务器发的令牌。可能会用到
    public string AdToken;//服务器发的令牌。可能会用到

    public bool IsPay;
    public bool IsGoSetting;//是否去设置
    public bool IsGetSettingAward;//是否领取容量奖励

    public string WxName;//用户信息
    public string WxIconUrl;//用户信息

    public int PassLevelNum;//过关数
    // 广告次数
    public int CsjAdNum;//穿山甲
    public int YlbAdNum;//优量宝
    public int YlhAdNum;//友量汇
    public int AdSunNum;
    public bool IsOldUser;

    public int WithdrawTicket;   //可提现金额
    public int DayGetWithdrawTicket;   //当天获取的提现金额
    public int DayWithdrawNum; //当天的提现次数
    public int WithdrawNum;
    public int AccomplishDownLoadTaskNum;   //完成了的链接任务

    public RoleDataModel GetCurrRole()
    {
        // CurrRoleIndex must be a valid index into RoleS.
        return RoleS[CurrRoleIndex];
    }

    public int GetCurrExGroup()
    {
        return (int)GameManager.Ins.LevelNumValueFormula(GetCurrRole().levelGrade);
    }



    public void AddLevelGrade(int i = 1)
    {

        // LevelGrade and the current role's levelGrade both move by i.
        LevelGrade += i;
        GetCurrRole().levelGrade += i;


    }


    public GamePlayerDataModel(){
        // Defaults start at level 1 with one role, so GetCurrRole works with index 0. String
        // fields start empty rather than null.
        LevelGrade = 1;
        RoleS = new List<RoleDataModel> { new RoleDataModel() };
        awardMultiplicityNumData = new AwardMultiplicityNum();
        Token = "";
        AdToken = "";
        IsPay = true;
        WxName = "";
        WxIconUrl = "";
    }


}
/// <summary>
/// Default multiples, used when no saved values replace them.
/// </summary>
[Serializable]
public class AwardMultiplicityNum
{
    /// <summary>
    /// 10的倍数
    /// </summary>
    public int Ten = 1;
    /// <summary>
    /// 8的倍数
    /// </summary>
    public int Eight = 3;
    /// <summary>
    /// 6的倍数
    /// </summary>
    public int Six = 5;
    /// <summary>
    /// 3的倍数
    /// </summary>
    public int Three = 10;
    /// <summary>
    /// 求和的倍数
    /// </summary>
    public int Sum = 30;





}
