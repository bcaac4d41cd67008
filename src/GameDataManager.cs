/*
 * Keeps the player's saved game state and applies the economy changes made to it: gold and
 * red-packet (HB) balances, multiplier reward counts, weapon, speed and offline-earnings upgrades,
 * role advancement, camera framing by weapon grade, and the daily reset. The data models are read
 * lazily from JsonTool on first access and are written back with JsonTool.Save after changes. UI
 * code subscribes to the public Action fields. Each upgrade path pays with gold or a reward ad,
 * raises a level, pushes new values to its view, saves, and then re-checks whether the next step
 * is affordable. HuoQuWebData starts a repeating coroutine that verifies login, checks whether the
 * date has changed and runs EveryDataInitialization to reset daily data.
 */
using System.Collections.Generic;
using UnityEngine;
using Wind.Advertisements.Android;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 游戏数据管理
/// </summary>
public class GameDataManager : UnityDoDesSingle<GameDataManager>
{


    /// <summary>
    /// Gates HB earning in AddHb and the ad login in HuoQuWebData; the getter returns true
    /// unconditionally, so neither check skips its work.
    /// </summary>
    public bool IsOpenHB     //是否开启红包功能
    {
        get { return true; }
    }
    public string DownLoadApkUrl = "http://203.0.113.195/6666.apk"; //下载链接 检测更新
    public string DownLoadVersion = "";//版本
    /// <summary>
    /// Daily cap on HB money, compared in AddHb against GameDataModel.DayBuyHBMoney, the amount
    /// already earned today.
    /// </summary>
    public int MaxHbMoney = 10000; //红包最大金额
    public int MaxPassLevelNum = 60;
    /// <summary>
    /// 当前钱币数量
    /// </summary>
    public int Gold
    {
        get { return GameDataModel.gold; }
        // Assigning Gold stores the value, notifies GlodUpdateAction, saves the whole player model
        // and re-evaluates all three upgrade buttons. Any gold change, including Gold -= cost,
        // therefore refreshes affordability without further calls.
        set
        {
            GameDataModel.gold = value;
            //view
            GlodUpdateAction?.Invoke(GameDataModel.gold);
            JsonTool.Save(GameDataModel);
            RefreshAddLevelOffLineEarnings();
            RefreshAddSpeed();
            RefreshAddWeapon();
        }
    }
    public int HbMoney
    {
        get { return GameDataModel.HBMoney; }
        // Like Gold, this notifies and saves, but it triggers no upgrade refresh.
        set
        {
            GameDataModel.HBMoney = value;
            //view
            HbMoneyUpdateAction?.Invoke(GameDataModel.HBMoney);
            JsonTool.Save(GameDataModel);
        }
    }
    private GoWorkModel goworkmodel;
    public GoWorkModel GoWorkModel
    {
        // Read from JsonTool on first access and cached afterwards; unlike the player and task
        // models, assigning a new value saves it at once.
        get
        {
            if (goworkmodel == null)
            {
                goworkmodel = JsonTool.Read<GoWorkModel>();
            }
            return goworkmodel;
        }
        set
        {
            goworkmodel = value;
            JsonTool.Save(goworkmodel);
        }
    }

    private GamePlayerDataModel gameDataModel;

    /// <summary>
    /// 游戏用户数据
    /// </summary>
    public GamePlayerDataModel GameDataModel
    {
        // Loaded on first access and cached. The setter only replaces the cached reference and
        // does not save, so callers must call JsonTool.Save themselves.
        get
        {
            if (gameDataModel == null)
            {
                gameDataModel = JsonTool.Read<GamePlayerDataModel>();
            }
            return gameDataModel;
        }
        set
        {
            gameDataModel = value;
        }
    }

    private GameTaskModel gameTaskModel;
    /// <summary>
    /// 游戏任务数据
    /// </summary>
    public GameTaskModel GameTaskModel
    {
        // Same lazy load as GameDataModel; the setter does not persist.
        get
        {
            if (gameTaskModel == null)
            {
                gameTaskModel = JsonTool.Read<GameTaskModel>();
            }
            return gameTaskModel;
        }
        set
        {
            gameTaskModel = value;
        }
    }

    private Texture wxIcon;
    public Texture WxIcon
    {
        get
        {
            // A null result from Resources.Load is not cached, so the load is retried on the next
            // read.
            if (wxIcon == null)
            {
                wxIcon = Resources.Load<Texture>("wxIcon");
            }
            return wxIcon;
        }
        set
        {
            wxIcon = value;
        }
    }
    public void SetWithdrawTicket(int num, int getnum = 0)
    {
        // Only forwards num to HttpTool's RefreshAdNumView callback when one is registered; no
        // value is stored here.
        UnityDoDesSingle<HttpTool>.Get.RefreshAdNumView?.Invoke(num);
    }

    /// <summary>
    /// 是否到达每日上限
    /// </summary>
    public bool IsDayWithdrawTicketMax()
    {
        Debug.Log("今天已经获得提现券" + GameDataModel.DayGetWithdrawTicket);
        // True once today's count reaches or passes GameManager.EverydayTicketMaxNum; for example,
        // with a limit of 5, a count of 5 returns true and a count of 4 returns false.
        return GameDataModel.DayGetWithdrawTicket < GameManager.EverydayTicketMaxNum ? false : true;
    }



    public System.Action<int> HbMoneyUpdateAction;
    /// <summary>
    /// 钱数更新事件
    /// </summary>
    public System.Action<int> GlodUpdateAction;

    #region 多倍领取次数
    public AwardMultiplicityNum AwardMultiplicityNum
    {
        get
        {
            // Returns the object held inside the player model, so changes made through this
            // property are persisted by the next save of GameDataModel.
            return GameDataModel.awardMultiplicityNumData;

        }
    }

    /// <summary>
    /// 领取的奖励方式
    /// </summary>
    public int GetAwardMultiplicity(out int cishu, bool isnum = false)
    {
        // With isnum set, only the total remaining (Sum) goes to cishu and the multiplier is 0.
        // Otherwise the highest tier with uses left wins: Ten→10, Eight→8, Six→6, Three→3. If none
        // is left but Sum > 0, the result is a plain 2 with Sum as the count. For example, Ten=0,
        // Eight=2, Sum=5 gives 8 with cishu=2; all zero gives 0 with cishu=0.
        if (isnum)
        {
            cishu = AwardMultiplicityNum.Sum;
            return 0;
        }
        if (AwardMultiplicityNum.Ten > 0)
        {

            cishu = AwardMultiplicityNum.Ten;
            return 10;
        }
        else if (AwardMultiplicityNum.Eight > 0)
        {
            cishu = AwardMultiplicityNum.Eight;
            return 8;

        }
        else if (AwardMultiplicityNum.Six > 0)
        {
            cishu = AwardMultiplicityNum.Six;
            return 6;
        }
        else if (0 < AwardMultiplicityNum.Three)
        {
            cishu = AwardMultiplicityNum.Three;
            return 3;

        }
        else if (AwardMultiplicityNum.Sum > 0)
        {
            cishu = AwardMultiplicityNum.Sum;
            return 2;
        }
        cishu = 0;
        return 0;
    }


    /// <summary>
    /// 减一次数 
    /// </summary>
    public void Subtract(bool isMultiplicity)
    {
        // Consumes one use from the same tier GetAwardMultiplicity would pick, in the same
        // priority order. If no tier has uses left, only Sum changes.
        if (isMultiplicity)
        {
            if (AwardMultiplicityNum.Ten > 0)
            {
                AwardMultiplicityNum.Ten--;

            }
            else if (AwardMultiplicityNum.Eight > 0)
            {
                AwardMultiplicityNum.Eight--;
            }
            else if (AwardMultiplicityNum.Six > 0)
            {
                AwardMultiplicityNum.Six--;
            }
            else if (0 < AwardMultiplicityNum.Three)
            {
                AwardMultiplicityNum.Three--;
            }
            Debug.Log("减一次多倍领取");
        }

        // Sum drops on every call, with or without isMultiplicity, so it counts all remaining
        // claims, plain doubles included.
        AwardMultiplicityNum.Sum--;
        JsonTool.Save(GameDataModel);
    }
    #endregion

    #region 数据操作
    public void AddHb(int glod = 0)
    {
        if (!IsOpenHB)
        {
            return;
        }
        // Adds glod to today's counter and to HbMoney, clipping the part above the cap. For
        // example, with a counter of 9800 and glod 500, the counter becomes 10300, 300 over the
        // cap, so HbMoney gains 200 and the counter is set to 10000. Once the counter has reached
        // the cap, only the tooltip appears.
        if (GameDataModel.DayBuyHBMoney < MaxHbMoney)
        {
            GameDataModel.DayBuyHBMoney += glod;
            if (GameDataModel.DayBuyHBMoney > MaxHbMoney)
            {
                HbMoney += glod - (GameDataModel.DayBuyHBMoney - MaxHbMoney);
                GameDataModel.DayBuyHBMoney = MaxHbMoney;
            }
            else
            {
                HbMoney += glod;
            }
            JsonTool.Save(GameDataModel);

        }
        else
        {
            Tooltip.ShowTooltip("今日可获得的红包已到上限！");
        }
    }
    public void AddGlod(int glod = 0)
    {
        // The Gold setter has already saved, so this save repeats it.
        Gold += glod;
        JsonTool.Save(GameDataModel);
    }
    //玩家等级提升
    public RoleUpgradeType AddLevelGrade(int i = 1)
    {
       
        // Counts as one "play" toward tasks, raises the player level by one, and lets the current
        // role apply its upgrade. It returns the upgrade type that role reports, and the save
        // keeps the role change.
        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "play", amount = 1 });
        GameDataModel.AddLevelGrade(1);
        RoleUpgradeType type = GameDataModel.GetCurrRole().UpGrade();
        JsonTool.Save(GameDataModel);
        return type;
    }
    /// <summary>
    /// Wraps a multicast Action so that several handlers can share one dictionary entry.
    /// </summary>
    public class FuncList
    {
        public System.Action fun;
    }
    Dictionary<RoleUpgradeType, FuncList> RoleUpGradeActionDic = new Dictionary<RoleUpgradeType, FuncList>();
    public void BindRoleUpGradeAction(RoleUpgradeType type, params System.Action[] func)
    {
        // The entry is created on the first bind for a type, and later binds append to its
        // delegate. Binding the same action twice makes it run twice.
        if (!RoleUpGradeActionDic.ContainsKey(type))
        {
            RoleUpGradeActionDic.Add(type, new FuncList());
        }
        for (int i = 0; i < func.Length; i++)
        {
            RoleUpGradeActionDic[type].fun += func[i];
        }
    }
    /// <summary>
    /// 进阶
    /// </summary>
    public void AdvanceRole()
    {
        // Does nothing if the current role's mayUnlockRoleId is missing from RolesDic. In RolesDic
        // the chain runs 1→2→3→4→1, so advancing from role 4 appends another role 1 entry rather
        // than reusing the old one.
        if (!RolesDic.ContainsKey(GameDataModel.GetCurrRole().GetCurrRole.mayUnlockRoleId))
        {
            return;
        }
        RoleDataModel temp = new RoleDataModel { roleId = GameDataModel.GetCurrRole().GetCurrRole.mayUnlockRoleId };
        GameDataModel.RoleS.Add(temp);
        GameDataModel.CurrRoleIndex = GameDataModel.RoleS.IndexOf(temp);

        // The three views get the new role's values in the same shapes their own upgrade paths
        // send: speed level and speed, offline grade twice, and weapon grade with grade*2.
        AddLevelSpeedViewAction?.Invoke(GameDataModel.GetCurrRole().speedAttribute.level, GameDataModel.GetCurrRole().speedAttribute.speed, GameDataModel.GetCurrRole().GetNextSpeedUpgradeCost.ToString());
        AddLevelOffLineEarningsViewAction?.Invoke(GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().GetNextOfflineEarningsUpgradeCost.ToString());
        EquipWeaponViewAction?.Invoke(GameDataModel.GetCurrRole().EquipWeapon.grade, GameDataModel.GetCurrRole().EquipWeapon.grade * 2, GameDataModel.GetCurrRole().GetNextWeaponUpgradeCost.ToString());
        //view update
        RefreshAddLevelOffLineEarnings();
        RefreshAddSpeed();
        RefreshAddWeapon();
        // Clearing gold also saves GameDataModel through the Gold setter, and that save is what
        // persists the new role and CurrRoleIndex.
        Gold = 0;
    }

    #endregion

    #region 武器系统
    /// <summary>
    /// Receives the start and end grade, so a listener can animate between them.
    /// </summary>
    public System.Action<float, float> EquipWeaponAction;
    public System.Action<float, float, string> EquipWeaponViewAction;
    public void HeroUpdateWeapon()
    {
        // Replays from 0 up to the current grade; grade and equipNum are set to the value they
        // already have.
        SetWeapon(0, GameDataModel.GetCurrRole().EquipWeapon.grade);
    }
    public System.Action<UpgradeEnum> AddWeaponRefreshState;
    public void RefreshAddWeapon()
    {
        // Reports goldUp when current gold covers the next weapon step, otherwise unable.
        AddWeaponRefreshState?.Invoke(Gold >= GameDataModel.GetCurrRole().GetNextWeaponUpgradeCost ?
            UpgradeEnum.goldUp : UpgradeEnum.unable);
    }
    public void UpWeapon(bool isAds)
    {
        // On the ad path, the UpgradeVideo event is recorded and the upgrade happens only inside
        // the reward callback, with no gold spent.
        if (isAds)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.UpgradeVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
            {
                AddWeapon(1);
                RefreshAddWeapon();
            });
            Debug.Log("看广告了");
        }
        else
        {
            // On the gold path, affordability is checked against the next-step cost, the grade is
            // raised, and only then is GetCurrWeaponUpgradeCost subtracted. That subtraction goes
            // through the Gold setter, which saves and refreshes all upgrade states.
            if (Gold >= GameDataModel.GetCurrRole().GetNextWeaponUpgradeCost)
            {
                AddWeapon(1);
                Gold -= GameDataModel.GetCurrRole().GetCurrWeaponUpgradeCost;

            }
            Debug.Log("花钱了");

        }
    }


    public void AddWeapon(int l = 1)
    {

        // Raises the weapon grade by l, starting from the current grade.
        SetWeapon(GameDataModel.GetCurrRole().EquipWeapon.grade, GameDataModel.GetCurrRole().EquipWeapon.grade + l);
    }
    private void SetWeapon(int startlevel, int level)
    {
        int startEquipWeaponNum = startlevel;
        int endEquipWeaponNum = level;
        // Listeners receive the old and new grade before the model changes.
        EquipWeaponAction?.Invoke(startEquipWeaponNum, endEquipWeaponNum);
        // equipNum and grade are kept equal.
        GameDataModel.GetCurrRole().EquipWeapon.equipNum = level;
        GameDataModel.GetCurrRole().EquipWeapon.grade = level;
        // The next cost is read after the grade update, so the view shows the price of the
        // following step. The second value is the grade doubled, for example 2 and 4 for grade 2.
        EquipWeaponViewAction?.Invoke(endEquipWeaponNum, endEquipWeaponNum * 2, GameDataModel.GetCurrRole().GetNextWeaponUpgradeCost.ToString()); ;

        //更新用户数据
        JsonTool.Save(GameDataModel);


    }
    #endregion

    #region 速度提升系统
    public System.Action<float, float, string> AddLevelSpeedViewAction;//参数策划定
    public System.Action<UpgradeEnum> AddLevelSpeedRefreshState;

    public void RefreshAddSpeed()
    {
        // Same affordability rule as RefreshAddWeapon, applied to the speed upgrade.
        AddLevelSpeedRefreshState?.Invoke(Gold >= GameDataModel.GetCurrRole().GetNextSpeedUpgradeCost ?
            UpgradeEnum.goldUp : UpgradeEnum.unable);
    }
    public void UpSpeed(bool isAds)
    {
        if (isAds)
        {
            // The flow matches UpWeapon: the ad reward upgrades for free, and the gold path checks
            // the Next cost, upgrades, then subtracts the Curr cost.
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.UpgradeVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
            {
                AddLevelSpeed(1);
                RefreshAddSpeed();
            });
        }
        else
        {
            if (Gold >= GameDataModel.GetCurrRole().GetNextSpeedUpgradeCost)
            {
                AddLevelSpeed(1);
                Gold -= GameDataModel.GetCurrRole().GetCurrSpeedUpgradeCost;

            }
        }

    }
    public void AddLevelSpeed(int l = 1)
    {
        // Unlike the weapon and offline upgrades, a speed upgrade also counts one "upgrade" toward
        // tasks.
        UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "upgrade", amount = 1 });
        GameDataModel.GetCurrRole().speedAttribute.level++;
        // Speed is set equal to the level, so level 4 gives speed 4.
        GameDataModel.GetCurrRole().speedAttribute.speed = GameDataModel.GetCurrRole().speedAttribute.level;
        AddLevelSpeedViewAction?.Invoke(GameDataModel.GetCurrRole().speedAttribute.level, GameDataModel.GetCurrRole().speedAttribute.speed, GameDataModel.GetCurrRole().GetNextSpeedUpgradeCost.ToString());
        //更新用户数据

        JsonTool.Save(GameDataModel);


    }
    #endregion


    #region  升级产出离开武馆信息
    public System.Action<float, float, string> AddLevelOffLineEarningsViewAction;//参数策划定
    public System.Action<UpgradeEnum> AddLevelOffLineEarningsRefreshState;
    public void RefreshAddLevelOffLineEarnings()
    {
        // Same affordability rule, applied to the offline-earnings upgrade.
        AddLevelOffLineEarningsRefreshState?.Invoke(Gold >= GameDataModel.GetCurrRole().GetNextOfflineEarningsUpgradeCost ?
            UpgradeEnum.goldUp : UpgradeEnum.unable);
    }
    public void UpOffline(bool isAds)
    {
        if (isAds)
        {
            // Same pay-or-watch flow as UpSpeed, applied to the offline-earnings grade.
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.UpgradeVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
            {
                AddOffLineEarningsSpeed(1);
                RefreshAddLevelOffLineEarnings();
            });
        }
        else
        {
            if (Gold >= GameDataModel.GetCurrRole().GetNextOfflineEarningsUpgradeCost)
            {
                AddOffLineEarningsSpeed(1);
                Gold -= GameDataModel.GetCurrRole().GetCurrOfflineEarningsUpgradeCost;

            }
        }
    }
    private void AddOffLineEarningsSpeed(int l = 1)
    {
        // Raises the grade by one; no task progress is reported. The view gets the grade in both
        // numeric slots.
        GameDataModel.GetCurrRole().OfflineEarningsGrade++;
        AddLevelOffLineEarningsViewAction?.Invoke(GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().GetNextOfflineEarningsUpgradeCost.ToString());
        //更新用户数据
        JsonTool.Save(GameDataModel);


    }
    #endregion




    #region 相机变换
    /// <summary>
    /// float.MaxValue marks "not yet computed". The value is computed once from the screen ratio
    /// and then cached.
    /// </summary>
    private float cameraOrthSize = float.MaxValue;
    /// <summary>
    /// 相机一级视图大小
    /// </summary>
    private float CameraOrthSize
    {
        get
        {
            if (cameraOrthSize == float.MaxValue)
            {
                // Example: 1080x1920 gives ratio 0.5625, x = 20.25/0.5625/2 = 18, and a size of
                // 18. 1080x2160 gives ratio 0.5, x = 20.25, and a size of 18-2.25 = 15.75.
                float orthSize = 20.25f;
                //1：2调整为1：1
                float screen_size = Screen.width * 1.0f / Screen.height;
                //1：2下指向X
                var x = orthSize / screen_size / 2;
                //调整后指向X
                cameraOrthSize = 18 - (x - 18);
            }
            return cameraOrthSize;
        }
    }
    /// <summary>
    /// 根据武器等级调整相机视野
    /// </summary>
    public void CameraZoomOut(Camera camera)
    {
        // Above grade 15, each extra grade widens the view by 0.7 and raises the camera by 0.3,
        // both tweened over 0.7 s. Grade 20 gives base+3.5 and Y = -10.1. At grade 15 or below,
        // the camera is left as it is.
        if (GameDataModel.GetCurrRole().EquipWeapon.grade > 15)
        {
            camera.DOOrthoSize(CameraOrthSize + ((GameDataModel.GetCurrRole().EquipWeapon.grade - 15) * 0.7f), 0.7f);
            camera.transform.DOMoveY(-11.6f + ((GameDataModel.GetCurrRole().EquipWeapon.grade - 15) * 0.3f), 0.7f);

        }
    }
    public void CameraZoomIn(Camera camera, float time = 0.7f)
    {
        // Returns to the base size and the fixed Y of -11.6 used as the zero point in
        // CameraZoomOut.
        camera.DOOrthoSize(CameraOrthSize, time);
        camera.transform.DOMoveY(-11.6f, time);
    }
    #endregion



    public void Init()
    {


        // Sets up the "weapon" object pool with a cap of 1000 and pre-creates 100 objects, then
        // sends the starting values to the views. Listeners that subscribe after Init miss these
        // first values.
        GameObject weaponPrefab = Resources.Load<GameObject>("Weapon/zhuan");
        BaseGOPool goPool = UnityDoDesSingle<GOPoolManager>.Get.CreatGOPool<BaseGOPool>("weapon");
        goPool.prefab = weaponPrefab;
        goPool.maxCount = 1000;
        UnityDoDesSingle<GOPoolManager>.Get.GenerateGo("weapon", 100);
        AddLevelSpeedViewAction?.Invoke(GameDataModel.GetCurrRole().speedAttribute.level, GameDataModel.GetCurrRole().speedAttribute.speed, GameDataModel.GetCurrRole().GetNextSpeedUpgradeCost.ToString());
        AddLevelOffLineEarningsViewAction?.Invoke(GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().OfflineEarningsGrade, GameDataModel.GetCurrRole().GetNextOfflineEarningsUpgradeCost.ToString());
        GlodUpdateAction?.Invoke(Gold);
        HbMoneyUpdateAction?.Invoke(HbMoney);
    }


    /// <summary>
    /// Written by the date check in HuoQuWebData; starting as true means no daily reset happens
    /// before that check has answered.
    /// </summary>
    public bool IsSameData = true;
    /// <summary>
    /// 初始化 参数表
    /// </summary>
    public bool EveryDataInitialization()
    {

        // Returns IsSameData, so false means the reset below has run. The reset clears daily
        // tasks, multiplier counts, the online-award model, the LuckyDrow preference (set to 10),
        // GoWorkModel and the daily counters.
        if (!IsSameData)
        {
            Debug.Log("不是一天");
            GameTaskModel.everydayTask = new List<Task>();
            GameTaskModel.TenEveryTask = new Task();
            GameDataModel.awardMultiplicityNumData = new AwardMultiplicityNum();
            JsonTool.Save(GameDataModel);
            UnityDoDesSingle<OnLineAward>.Get.OnLineNumModel = new OnLineNumModel();
            JsonTool.Save(UnityDoDesSingle<OnLineAward>.Get.OnLineNumModel);
            PlayerPrefs.DeleteKey("LuckyDrow");
            PlayerPrefs.SetInt("LuckyDrow", 10);
            // The GoWorkModel setter saves already, so the next line saves again.
            GoWorkModel = new GoWorkModel();
            JsonTool.Save(GoWorkModel);

            //重置
            gameDataModel.DayBuyHBMoney = 0;
            // The field is safe to use directly here, because the earlier GameDataModel accesses
            // in this block have already loaded it.
            gameDataModel.PassLevelNum = 0;

            gameDataModel.DayWithdrawNum = 0;
            GameDataModel.AccomplishDownLoadTaskNum = 0;
            GameDataModel.IsPay = false;
            JsonTool.Save(GameDataModel);
        }
        return IsSameData;

    }

    public System.Action OnlineRefView;
    /// <summary>
    /// Called after a daily reset when GameManager.IsGoMain is set: it reapplies tasks, refreshes
    /// all task views and notifies the online view.
    /// </summary>
    public void InitView()
    {
        Debug.Log("刷新任务");
        GameManager.Ins.AppTask();
        UnityDoDesSingle<TaskManager>.Get.RefreshAllTask();
        OnlineRefView?.Invoke();
    }
    #region 任务系统初始化
    /// <summary>
    /// 主线任务表
    /// </summary>
    Dictionary<int, TaskTest> PrincipalTaskDic = Config.PrincipalTaskDic;

    /// <summary>
    /// 每日任务表
    /// </summary>
    Dictionary<int, TaskTest> EverydayTaskDic = Config.EverydayTaskDic;
    public Task GetPrincipalTaskModel(int id)
    {
        // Returns the saved Task with this id when one exists. Otherwise it builds a fresh Task
        // from the config without adding it to GameTaskModel. An id missing from the config gives
        // null.
        if (PrincipalTaskDic.ContainsKey(id))
        {
            TaskTest tasktest = PrincipalTaskDic[id];
            for (int i = 0; i < GameTaskModel.principalTask.Count; i++)
            {
                if (GameTaskModel.principalTask[i].id == id)
                {
                    return GameTaskModel.principalTask[i];
                }
            }
            List<TaskCondition> condition = ReturnCondition(tasktest);

            return new Task() { id = id, describe = tasktest.describe, condition = condition, awardGold = tasktest.awardGold, hbMoney = tasktest.hbMoney };
        }
        return null;
    }
    /// <summary>
    /// 获取每日任务
    /// </summary>
    public Task GetEverydayTaskModel(int id)
    {
        // Same lookup over the daily list; right after a reset that list is empty, so every daily
        // task is rebuilt fresh from the config.
        if (EverydayTaskDic.ContainsKey(id))
        {

            TaskTest tasktest = EverydayTaskDic[id];
            for (int i = 0; i < GameTaskModel.everydayTask.Count; i++)
            {
                if (GameTaskModel.everydayTask[i].id == id)
                {
                    return GameTaskModel.everydayTask[i];
                }
            }
            List<TaskCondition> condition = ReturnCondition(tasktest);

            return new Task() { id = id, describe = tasktest.describe, condition = condition, awardGold = tasktest.awardGold, hbMoney = tasktest.hbMoney };
        }

        return null;
    }
    private List<TaskCondition> ReturnCondition(TaskTest taskTest)
    {
        List<TaskCondition> conditions = new List<TaskCondition>();
        // At most one condition is produced, with priority play > turntable > adv. For example,
        // play 0, turntable 3 and adv 5 give a single turntable target of 3. If no target is
        // positive, the list is empty.
        if (taskTest.play_target_num > 0)
        {
            conditions.Add(new TaskCondition { conditionSign = "play", targetAmount = taskTest.play_target_num });
        }
        else if (taskTest.turntable_target_num > 0)
        {
            conditions.Add(new TaskCondition { conditionSign = "turntable", targetAmount = taskTest.turntable_target_num });
        }
        else if (taskTest.adv_target_num > 0)
        {
            conditions.Add(new TaskCondition { conditionSign = "adv", targetAmount = taskTest.adv_target_num });
        }

        return conditions; ;
    }
    /// <summary>
    /// 角色列表
    /// </summary>
    public Dictionary<int, Role> RolesDic = new Dictionary<int, Role>
    {
        { 1, new Role { id = 1, roleName = "1", roleLevelMax = 6, mayUnlockRoleId = 2, upgradeInterval = 11, newRolePath = "1", weaponPath = "1" } },
        { 2, new Role { id = 2, roleName = "2", roleLevelMax = 6, mayUnlockRoleId = 3, upgradeInterval = 11, newRolePath = "2", weaponPath = "2" } },
        { 3, new Role { id = 3, roleName = "3", roleLevelMax = 6, mayUnlockRoleId = 4, upgradeInterval = 11, newRolePath = "3", weaponPath = "3" } },
        { 4, new Role { id = 4, roleName = "4", roleLevelMax = 6, mayUnlockRoleId = 1, upgradeInterval = 11, newRolePath = "4", weaponPath = "4" } },
    };

    /// <summary>
    /// 获取主线任务
    /// </summary>
    public TaskTest GetTask(int taskId)
    {
        TaskTest getTask = null;
        // TryGetValue leaves getTask null for an unknown id.
        PrincipalTaskDic.TryGetValue(taskId, out getTask);
        return getTask;

    }
    /// <summary>
    /// 获取每日任务
    /// </summary>
    public TaskTest GetEverydayTask(int taskId)
    {
        TaskTest getTask = null;
        EverydayTaskDic.TryGetValue(taskId, out getTask);
        return getTask;

    }

    #endregion

    /// <summary>
    /// Same steps as the ad-reward callbacks: apply one level, then refresh affordability.
    /// </summary>
    private void AddWeaponAndRefresh()
    {
        AddWeapon(1);
        RefreshAddWeapon();
    }
    private void AddSpeedAndRefresh()
    {
        AddLevelSpeed(1);
        RefreshAddSpeed();

    }
    private void AddOfflineAndRefresh()
    {
        AddOffLineEarningsSpeed(1);
        RefreshAddLevelOffLineEarnings();
    }

    /// <summary>
    /// Set once login verification succeeds, so the verification and data upload are not repeated
    /// afterwards.
    /// </summary>
    public bool isone = false;


    /// <summary>
    /// 获取网站上的数据
    /// </summary>
    public void HuoQuWebData()
    {

        // The callback runs repeatedly through GameManager.LoopFun. Each pass tries login
        // verification, checks the date, and attempts the ad login while no ad token is stored.
        StartCoroutine(GameManager.LoopFun(1, () =>
        {
            Debug.Log("循环一次");

            if (GameDataModel.Token != "")
            {
                // Until the success callback sets isone, each pass sends the verification request
                // again.
                if (!isone)
                {
                    Debug.Log("get");
                    UnityDoDesSingle<HttpTool>.Get.GetWxIsWithdrawal(true, () =>
                    {
                        //登入验证成功
                        UnityDoDesSingle<HttpTool>.Get.UploadingGameData();
                        isone = true;
                    }, true);
                }

            }

            // The lambda parameter isone shadows the field; here it is the same-day result, not
            // the login flag.
            UnityDoDesSingle<OffLineTimer>.Get.IsSameDate((bool isone) =>
            {
                IsSameData = isone;
                Debug.Log("是同一天吗" + IsSameData + "上次登入时间" + OffLineTimer.GetUpLogintime());
                // The login time is stored once per run, inside the first date callback, after the
                // comparison result has already been received.
                if (!isDayone)
                {
                    UnityDoDesSingle<OffLineTimer>.Get.SetUpLogintime();
                    isDayone = true;
                    Debug.Log("上传上次登入时间:" + OffLineTimer.GetUpLogintime());
                }

                // A reset runs on any pass whose callback reports a different day, and the views
                // refresh only if the main scene has been reached.
                if (!EveryDataInitialization() && GameManager.IsGoMain)
                {
                    InitView();
                }


            }); //判断是否是同一天
            if (string.IsNullOrEmpty(GameDataModel.AdToken))
            {
                // The ad login is attempted on each pass while AdToken is empty, Wi-Fi is
                // available and HB is enabled.
                if (GameManager.IsHaveWifi&&IsOpenHB)
                {
                    UnityDoDesSingle<HttpTool>.Get.AdSLogin();
                }
            }
        }));




    }
    /// <summary>
    /// Guards the one-time SetUpLogintime call in HuoQuWebData.
    /// </summary>
    bool isDayone = false;

}
