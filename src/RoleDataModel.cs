/*
 * Serializable data for the player's role, its equipped weapon and speed, and upgrade costs.
 * RoleDataModel ties these together: its cost properties feed the current or next level into
 * GameManager's upgrade formula, its role lookup goes through GameDataManager.RolesDic by roleId,
 * and UpGrade advances the role's progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色数据模型
/// </summary>
[Serializable]
public class RoleDataModel
{
    public int roleId = 1;
    public int roleGrade = 1;
    public int levelGrade = 1;
    public int roleDisUpgradeSign = 1;//角色差几个小关卡升级
    public int weaponsId = 1;
    public int OfflineEarningsGrade = 1;
    /// <summary>
    /// 下一个武器升级的钱
    /// </summary>
    public int GetNextWeaponUpgradeCost
    {
        get
        {
            // Each cost property passes the weapon grade, speed level or offline-earnings grade,
            // or that value plus one, to GameManager.Ins.UpgradeCostFormula.
            return GameManager.Ins.UpgradeCostFormula(EquipWeapon.grade+1);
        }
    }
    /// <summary>
    /// 当前武器升级的钱
    /// </summary>
    public int GetCurrWeaponUpgradeCost
    {
        get
        {
            return GameManager.Ins.UpgradeCostFormula(EquipWeapon.grade);
        }
    }
    /// <summary>
    /// 当前速度升级的钱
    /// </summary>
    public int GetCurrSpeedUpgradeCost
    {
        get
        {
            return GameManager.Ins.UpgradeCostFormula(speedAttribute.level);
        }
    }
    /// <summary>
    /// 下一个速度升级的钱
    /// </summary>
    public int GetNextSpeedUpgradeCost
    {
        get
        {
            return GameManager.Ins.UpgradeCostFormula(speedAttribute.level + 1);
        }
    }

    /// <summary>
    /// 下一个离线收益升级的钱
    /// </summary>
    public int GetNextOfflineEarningsUpgradeCost
    {
        get
        {
            return GameManager.Ins.UpgradeCostFormula(OfflineEarningsGrade+1);
        }
    }

    /// <summary>
    /// 当前离线收益升级的钱
    /// </summary>
    public int GetCurrOfflineEarningsUpgradeCost
    {
        get
        {
            return GameManager.Ins.UpgradeCostFormula(OfflineEarningsGrade);
        }
    }

    /// <summary>
    /// 当前人物等级和名字
    /// </summary>
    public string GetCurrRoleName
    {
        get
        {
            // Joins the role's name and roleGrade with a slash, so grade 3 ends in "/3".
            return GetCurrRole.roleName + "/" + roleGrade;
        }
    }

    /// <summary>
    /// 当前角色
    /// </summary>
    public Role GetCurrRole
    {
        get
        {
            // Uses the dictionary indexer, so an unknown roleId throws KeyNotFoundException.
            return UnityDoDesSingle<GameDataManager>.Get.RolesDic[roleId];
        }
    }

    public Speed speedAttribute=new Speed();

    public EquipWeaponProperty EquipWeapon = new EquipWeaponProperty();

    /// <summary>
    /// Each call adds one step; when roleDisUpgradeSign equals the role's upgradeInterval it resets
    /// to 1 and roleGrade rises. With interval 5 and a start at 1, the fourth call upgrades. At or
    /// above roleLevelMax the result is Advance, or Max if the next role id is missing from
    /// RolesDic.
    /// </summary>
    public RoleUpgradeType UpGrade(int i=1)
    {
        var a=RoleUpgradeType.Not;
        roleDisUpgradeSign+=1;
        if (roleDisUpgradeSign == GetCurrRole.upgradeInterval)
        {
            roleGrade += 1;
            roleDisUpgradeSign = 1;
            a= RoleUpgradeType.Upgrade;
            if(roleGrade>= GetCurrRole.roleLevelMax)
            {
                Debug.Log("此人物以锻炼完毕");
                a =RoleUpgradeType.Advance;
                if (!UnityDoDesSingle<GameDataManager>.Get.RolesDic.ContainsKey(GetCurrRole.mayUnlockRoleId))
                    a = RoleUpgradeType.Max;
            }
        }
        return a;
    }
}
/// <summary>
/// 人物
/// </summary>
[Serializable]
public class Role
{
    public int id = 1;

    public string roleName;

    public string newRolePath;

    public string weaponPath;

    public int roleLevelMax = 5;

    /// <summary>
    /// Step count UpGrade compares with roleDisUpgradeSign, which restarts at 1 after each grade.
    /// </summary>
    public int upgradeInterval = 5;

    /// <summary>
    /// Id that UpGrade looks up in RolesDic to choose between Advance and Max.
    /// </summary>
    public int mayUnlockRoleId = 2;
}
/// <summary>
/// 人物的武器属性
/// </summary>
[Serializable]
public class EquipWeaponProperty
{
    public int grade = 1;
    /// <summary>
    /// Each new instance starts with weapon id 1 at power 25.
    /// </summary>
    public Weapon equipWeapon = new Weapon() {id=1,Power=25,GoPath= "dumbbell8_2"};
    public int equipNum = 1;
}
/// <summary>
/// 升级费用Model
/// </summary>
public class UpgradeCostModel
{
    public Dictionary<int, UpgradeCost> UpgradeCostDic;

    public UpgradeCostModel()
    {
        UpgradeCostDic = new Dictionary<int, UpgradeCost>();
    }

    /// <summary>
    /// Returns null when no cost is registered for the grade.
    /// </summary>
    public UpgradeCost GetUpgradeCost(int grade)
    {
        UpgradeCost model=null;
        UpgradeCostDic.TryGetValue(grade, out model);
        return model;
    }
}
/// <summary>
/// 当前等级升级的费用
/// </summary>
public class UpgradeCost
{
    public int grade =1;
    public int cost= 100;
}

/// <summary>
/// 武器
/// </summary>
[Serializable]
public class Weapon
{
    public int id;

    public string GoPath;
    /// <summary>
    /// 攻击力
    /// </summary>
    public int  Power;
}
/// <summary>
/// 速度属性
/// </summary>
[Serializable]
public class Speed
{
    public int level = 1;

    public float speed=1f;
}


// 养成系统

[Serializable]
public class ExGroup
{
    public int Level;
    public string Name;
    public int ExNum;   
}
