/*
 * Boots the main scene and holds the game's reward tables and number formulas. Start initializes
 * game data, opens the home panel, initializes PlayController and tasks, and, when IsHaveWifi is
 * set, shows offline earnings and starts refreshing, which then repeats every 300 seconds.
 * PlayController calls GoSettlement when a round ends and sets isAdvance for a role advance;
 * GoMain reads and clears isAdvance when the player returns home. The static Ins is assigned in
 * Awake and is what other scripts use to reach this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

using System.Linq;
using UnityEngine.UI;
using BW.Lib;
using UnityEngine.SceneManagement;
using Spine.Unity;
using BW;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; PlayController.GoWin reaches GoSettlement and isAdvance through this
    /// reference.
    /// </summary>
    public static GameManager Ins;
    private static GameManager ins;
    // Use this for initialization
    private void Awake()
    {
        Ins = this;
    }
    [HideInInspector]
    public bool IsSameData;
    /// <summary>
    /// ShowSplashAd schedules a splash ad only while this is false, and sets it false again once
    /// the ad call runs.
    /// </summary>
    public static bool IsOpenSing = false;
    public static bool IsOpenFee = false;
    /// <summary>
    /// Set by PlayController.GoWin when the upgrade type is Advance; GoMain performs the advance,
    /// then clears it.
    /// </summary>
    public bool isAdvance;
    public static bool IsGoMain = false;
    private GoWorkPanle goworkPanle;
    /// <summary>
    /// Guard for AppTask: once set, calls that keep the default isreturn return at once.
    /// </summary>
    bool isapp;
    /// <summary>
    /// Number of networked wins between CheatsPanel checks for levels above 8; curropenmijiIndex
    /// counts toward it and resets to 0 after each check.
    /// </summary>
    private int openmijiIndex = 6;
    private int curropenmijiIndex;
    #region 静态数值
    public TextAsset Text;
    public const int DiamondAward = 32;
    public const int Top5DiamondAward = 80;
    public const int OneHBAward = 3500;
    [HideInInspector]
    public ArticleScope newDiamondMaxAward = new ArticleScope(30, DiamondAward);
    [HideInInspector]
    public ArticleScope newDiamondMinAward = new ArticleScope(20, 25);
    [HideInInspector]
    public ArticleScope newDiamondCentreAward = new ArticleScope(25, 27);

    public static ArticleScope HBMoneyMaxAward = new ArticleScope(150,170);
    public static ArticleScope HBMoneyMinAward = new ArticleScope(100, 120);

    public static ArticleScope OnLineMaxMoneyAward = new ArticleScope(120, 160);
    public static ArticleScope OnLineMinMoneyAward = new ArticleScope(100, 150);

    public static ArticleScope BubbleHBMinAward = new ArticleScope(10,20);
    public static ArticleScope BubbleHBMaxAward = new ArticleScope(100, 150);

    public const int GoWordAward = 5000;

    public static float BubbleProbability = 0.8f;

    /// <summary>
    /// Seven entries; the fifth and sixth reuse Top5DiamondAward, so they stay equal to it.
    /// </summary>
    public static List<int> SingInAward = new List<int>()
    {
        50,50,60,60,Top5DiamondAward,Top5DiamondAward,100
    };
    public static List<int> OnlineRewards = new List<int>()
    {
        30,30,35,40
    };
    #endregion
    #region code
    public const string WXID = "YOUR_WECHAT_APP_ID";
    #endregion
    #region DownLoadVersion
    public const int DownLoadVersion = 103;
    #endregion
    #region 提现广告数
    /// <summary>
    /// Maps each key to an ad count; for example, key 100 maps to 28 and key 1000 to 340.
    /// </summary>
    public static Dictionary<int,int> WithdrawAdNeedNum = new Dictionary<int, int>()
    {
        {30,8 },
        {50,14 },
        {100,28 },
        {200,56 },
        {500,170 },
        {1000,340 }
    };
    #endregion

    public const string NoWifiToolitpStr = "此功能暂未开启";

    /// <summary>
    /// Start reads this only once, so its value at that moment decides whether offline earnings and
    /// refreshing start; GoMain also returns early while it is false.
    /// </summary>
    public static bool IsHaveWifi = false;

    public static bool IsExemptAd = false;

    public const int EverydayWithdrawMaxNum = 1;

    public const int EverydayTicketMaxNum = 300;

    public static bool IsOneUp = false;

    void Start()
    {
        IsGoMain = true;
        UnityDoDesSingle<AudioManager>.Get.PlayBg("背景");
        #region 联网情况
        // IsNeedSync is only ever set here, never cleared, so a single missing sync keeps it true.
        if(IsSyncData == false || IsSyncTime == false)
        {
            IsNeedSync = true;

        }
        #endregion
        #region 打开MianMenu
        // Data initialization runs before HomeMainPlane opens and Init runs after it;
        // PlayControllerInit then reads the current role and level from GameDataModel.
        UnityDoDesSingle<GameDataManager>.Get.EveryDataInitialization();
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        UnityDoDesSingle<GameDataManager>.Get.Init();
        PlayController.Ins.PlayControllerInit();
        AppTask();
        // Opening TaskPanel and hiding it at once runs its open path while leaving it invisible.
        UnityDoDesSingle<UIManager>.Get.OpenUI<TaskPanel>();
        UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
        // The coroutine is started on GameManager, so it stops if this component's object is
        // disabled or destroyed.
        StartCoroutine(UnityDoDesSingle<UIManager>.Get.GetPanel<GoWorkPanle>().UpdateGame());
        if (IsHaveWifi)
        {
            // Offline earnings are shown only when the network flag was set when Start ran.
            OffLineEarnings();
            UnityDoDesSingle<HttpTool>.Get.RefreshApk();
        }
        UnityDoDesSingle<AdManager>.Get.ShowSplashAd();

        if(goworkPanle == null)
        {
            goworkPanle = UnityDoDesSingle<UIManager>.Get.GetPanel<GoWorkPanle>();
        }
        MijiFun();
        // The miji button is visible only when JudgeInstall is false and the level is at least 7;
        // OnApplicationPause runs the same check again.
        UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(!JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);
        #endregion

        // LoopFun waits before each run, so the first refresh happens 300 seconds after Start. The
        // reward ad loads only inside the callback, after web data has been refreshed.
        StartCoroutine(LoopFun(300,()=> {
            #region 防止数据更新不及时序列化
            if (IsHaveWifi)
            {
                UnityDoDesSingle<HttpTool>.Get.RefreshApk();
                UnityDoDesSingle<HttpTool>.Get.RefreshWebData(() => {
                    UnityDoDesSingle<AdManager>.Get.LoadRewardAd();
                });
                UnityDoDesSingle<HttpTool>.Get.UploadingGameData();
            }
            #endregion
        }
        ));
    }
    /// <summary>
    /// With isreturn true, only the first call does any work; passing false skips the guard and
    /// accepts every task again.
    /// </summary>
    public void AppTask(bool isreturn = true)
    {
        if (isreturn)
        {
            if (isapp)
            {
                return;
            }
            else
            {
                isapp = true;
            }
        }
        UnityDoDesSingle<TaskManager>.Get.AcceptTenEveryTask();
        Debug.Log("添加所有任务");
        // ToList gives a separate list of keys, so the loop does not enumerate the dictionary
        // itself.
        List<int> tasks = Config.EverydayTaskDic.Keys.ToList();
        foreach (int taskID in tasks)
        {
            UnityDoDesSingle<TaskManager>.Get.AcceptTask(taskID,true);
        }
    }
    /// <summary>
    /// Unity passes true here when the app pauses, so the body runs on resume. It consumes
    /// IsGoSetting through MijiFun and re-evaluates the miji button.
    /// </summary>
    private void OnApplicationPause(bool focus)
    {
        if (!focus)
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.JudgeTask();
            MijiFun();
            UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(!JudgeInstall() && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade >= 7);
        }
        Debug.Log("当程序进入前台时" + focus + IsOpenSing + IsOpenFee);
    }

    public void ShowSplashAd()
    {
        if (!IsOpenSing)
        {
            // The ad is requested 0.2 seconds later through a coroutine on this component.
            StartCoroutine(Tool.DelayedAction(() =>
            {
                UnityDoDesSingle<AdManager>.Get.ShowSplashAd();
                IsOpenSing = false;
            }, 0.2f));
        }
    }
    /// <summary>
    /// Does nothing unless IsGoSetting is set. The flag is cleared first and saved at the end, so a
    /// second call does nothing. The 200 hbMoney award is granted only once: GetAction records
    /// IsGetSettingAward and saves it.
    /// </summary>
    private void MijiFun()
    {
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting)
        {
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting = false;
            if (JudgeInstall())
            {

                if (!UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGetSettingAward)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
                    {
                        GetAction = () => { UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGetSettingAward = true;
                        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                    }
                    ,
                        getEnmu = GetEnmu.Direct,
                        hbMoney = 200
                    });
                    UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().mijiBut.gameObject.SetActive(false);
                }
                else
                {
                    Tooltip.ShowTooltip("已领取过奖励！");
                }
            }
            // This save persists the cleared IsGoSetting flag even when no award panel opened.
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);

        }
    }



    private void OffLineEarnings()
    {
        // Off runs after every callback; the offtime > 1 test only decides whether the panel
        // opens. The float is truncated before the cap: 130.7 becomes 130, then 120.
        UnityDoDesSingle<OffLineTimer>.Get.Up((offtime) => {
            Debug.LogWarning(offtime);
            if(offtime > 1)  
            UnityDoDesSingle<UIManager>.Get.OpenUI<OffLineEarningsPanel>(new OffLineEarningsData()
            {
                gold = OfflineEarningsFormula((int)offtime)
            });
            UnityDoDesSingle<OffLineTimer>.Get.Off();
        });
    }





    /// <summary>
    /// Returns to the home panel and resets the power slider. A pending advance swaps the role and
    /// rebuilds the player and level slider before NewRolePanel opens.
    /// </summary>
    public void GoMain(bool isWin = true)
    {

        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        UnityDoDesSingle<UIManager>.Get.HideUI<SettlementPanel>();
        PlayController.Ins.Init();
        if (isAdvance)
        {
            UnityDoDesSingle<GameDataManager>.Get.AdvanceRole();
            PlayController.Ins.UpdatePlay();
            PlayController.Ins.InitLevelSlider();
            UnityDoDesSingle<UIManager>.Get.OpenUI<NewRolePanel>(new NewRoleData() { role = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().GetCurrRole });
            isAdvance = false;
        }

        if (isWin)
        {
            // Without network, a win neither advances the counter nor opens CheatsPanel.
            if (!IsHaveWifi)
            {
                return;
            }
            curropenmijiIndex++;
            // Level exactly 7 checks on every win; above 8, every sixth networked win checks.
            // Level 8 never checks. The counter resets even when JudgeInstall is true and no panel
            // opens.
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 7 
                || (curropenmijiIndex >= openmijiIndex && UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 8))
            {
                if (!JudgeInstall())
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData() { IHave = JudgeInstall() });
                }
                curropenmijiIndex = 0;
            }

        }




    }

    /// <summary>
    /// Asks the Java helper through the current activity whether the app lacks the permission, and
    /// returns true when it holds it; true hides the miji button and lets MijiFun grant the settings
    /// reward. Returns true without calling Android when IsOpenHB is false.
    /// </summary>
    public bool JudgeInstall()
    {
        // When IsOpenHB is false, the result is true without any Android call, which hides the
        // miji button.
        if(UnityDoDesSingle<GameDataManager>.Get.IsOpenHB == false)
        {
            return true;
        }
        using AndroidJavaClass installTool = new AndroidJavaClass("com.solrezo.install.Tool");
        //提示权限
        return !installTool.CallStatic<bool>("lacksPermission", YlbAdManager.GetActivity());
    }
    /// <summary>
    /// The Java helper opens the app's settings page for the current activity; the using
    /// declaration disposes the class handle when the method ends.
    /// </summary>
    public void OpenInstallMenu()
    {
        using AndroidJavaClass installTool = new AndroidJavaClass("com.solrezo.install.Tool");
        //去权限设置页面
        installTool.CallStatic("goAppDetailSettingIntent", YlbAdManager.GetActivity());
    }
    #region 游戏模式切换
    /// <summary>
    /// Waits awaitTime seconds, then adds 40% of power as gold, truncated; power 250 gives 100. The
    /// settlement panel shows the same gold figure and a DiamondAwardRange result, then a
    /// full-screen video ad is requested.
    /// </summary>
    public IEnumerator GoSettlement(float power, bool iswin = false,float awaitTime = 0)
    {
        yield return new WaitForSeconds( awaitTime);
        UnityDoDesSingle<GameDataManager>.Get.AddGlod((int)GoldFormula(power));
        Debug.Log(DiamondAwardRange());
        UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData()
        {
            Iswin = iswin,
            rewarnum = (int)GoldFormula(power),
            hbMoney = DiamondAwardRange(),
        });
        UnityDoDesSingle<AdManager>.Get.ShowFullScreenVideoAd();
        UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().RefreshLevelGrade_text();
    }
    #endregion

    public void Test()
    {
        Tool.Zhuanwenjian(Text.text);
    }
    #region DownTimer

    #region 将时间转换为XX:XX格式的字符串
    /// <summary>
    /// 将时间转换为XX:XX格式的字符串
    /// 如：153秒 -> "2:33"
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private string TimeConversion(float num)
    {
        if (num >= 60)
        {
            // Integer minutes plus the remainder as two-digit seconds: 75 gives "1:15" and 42
            // gives "0:42". Both branches compute the same thing.
            int newNum = (int)num / 60;
            float overN = num % 60;
            return string.Format("{0}:{1}", newNum, overN.ToString("00"));
        }
        else
        {
            int newNum = (int)num / 60;
            float overN = num % 60;
            return string.Format("{0}:{1}", newNum, overN.ToString("00"));
        }

    }
    #endregion

    #region 返回计时器
    /// <summary>
    /// 返回计时器
    /// </summary>
    /// <param name="time">倒计时时间</param>
    /// <param name="downTimeText">倒计时的Text组件</param>
    /// <param name="Onconpont">倒计时结束后的委托</param>
    /// <returns></returns>
    public Coroutine StartDownTimer(float time, Text downTimeText, Action Onconpont = null)
    {
        //返回游戏计时器
        return StartCoroutine(DownTimer(time, t => downTimeText.text = TimeConversion(t), Onconpont));
    }
    /// <summary>
    /// Runs forever and waits before each call, so it only ends through StopCoroutine or by
    /// disabling the owner. A null action just keeps waiting.
    /// </summary>
    public static IEnumerator LoopFun(float loopTime,Action action = null)
    {
        while (true)
        {
            yield return new WaitForSeconds(loopTime);
            if (action != null)
            {
                action();
            }
        }
    }
    #endregion
    #region 游戏计时器
    /// <summary>
    /// Reports time, waits one second, then decrements, so the callback fires once time is 0 or
    /// less. Time 3 reports 3, 2, 1; time 2.5 reports 2.5, 1.5, 0.5. Time 0 still reports once.
    /// </summary>
    public IEnumerator DownTimer(float time, Action<float> Updateaction = null, Action Onconpont = null)
    {
        do
        {
            Updateaction(time);
            yield return new WaitForSeconds(1);
            time--;
        } while (!(time <= 0));
        if (Onconpont != null) Onconpont();

    }
    #endregion
    #endregion

    #region Sdk回调


    /// <summary>
    /// 获取taptapsdk提现码
    /// </summary>
    /// <param name="code"></param>
    public void GetCode(string code)
    {
        UnityDoDesSingle<UIManager>.Get.GetPanel<WithdrawPanel>().SetCodeText(code);
    }

    public void KsAdOnError()
    {
        UnityDoDesSingle<AdManager>.Get.NextAd(true);
    }

    /// <summary>
    /// isBeReawrd is cleared before GetReward, then the ad is closed.
    /// </summary>
    public void KsAdOnPageDismiss()
    {
        UnityDoDesSingle<AdManager>.Get.isBeReawrd = false;
        UnityDoDesSingle<AdManager>.Get.GetReward();
        UnityDoDesSingle<AdManager>.Get.Close();
    }

    public void KsAdOnRewardVerify()
    {
        UnityDoDesSingle<AdManager>.Get.PostVerify();
    }

    #endregion
    #region 数值计算
    public float ScoreComputationalFormula(float rank)
    {
        // (50 + 10*(roleLevel-1) + 5*(weaponGrade+speedLevel)) * rank. For role level 3, weapon
        // grade 2 and speed level 1, that is 85; a rank of 1.2 gives 102.
        return (50 + 10*(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().levelGrade-1) + ScoreComputationalFormula(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().EquipWeapon.grade, UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().speedAttribute.level)) * rank;
    }
    private float ScoreComputationalFormula(int wraponGrade, int speedGrade)
    {
        return (5 * (wraponGrade + speedGrade));
    }
    #region 金币计算
    //金币掉落公式
    public float GoldFormula(float num)
    {
        return (num * 0.4f);
    }
    #endregion
    public float LevelNumValueFormula(int grade)
    {
        // Above level 50, the base is 150 plus 30 per grade after the first; otherwise 100 plus
        // 20. Grade 5 at level 10 gives 180.
        return (50 * (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 50 ? 3 : 2) +
                 (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 50 ? 30 : 20)
                * (grade - 1));
    }
    #region 离线收益计算
    public int OfflineEarningsFormula(int minute)
    {

        // Minutes are capped at 120 but not floored. The per-minute rate is 5 +
        // 3*(OfflineEarningsGrade-1), so 200 minutes at grade 3 gives 120*11 = 1320.
        minute = minute >= 120 ? 120 : minute;
        return minute * (5 + ((UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().OfflineEarningsGrade - 1) * 3));
    }
    #endregion
    #region 升级花费
    public int UpgradeCostFormula(int grade)
    {
        // Geometric sum 10*1.02*(1.02^(n-1)-1)/0.02. Grade 1 costs 0, grade 2 gives 10.2 -> 10,
        // grade 3 gives 20.6 -> 20; the cast truncates.
        var cost = 1.02f * (((1 - Mathf.Pow(1.02f, grade - 1)) / (1 - 1.02f))) * 10;
        return (int)cost;
    }
    #region 金币奖励计算
    //红包金币
    public int DiamondAwardRange()
    {
        // New users with LevelGrade-1 of 5 or less get a fixed 80. Otherwise LevelGrade-1 below 20
        // uses the 30 to 32 range, below 51 uses 25 to 27, and anything higher uses 20 to 25.
        // Level 6 gives a new user 80 and an old user a value from the first range; level 52 falls
        // to the last range.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 <= 5 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
        {
            return Top5DiamondAward;
        }
        else if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 < 20)
        {
            return newDiamondMaxAward.Range();
        }
        else if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 < 51)
        {
            return newDiamondCentreAward.Range();
        }
        else
        {
            return newDiamondMinAward.Range();
        }
    }
    #endregion
    #region 红包金币奖励计算
    public static int HBMoneyAward
    {
        get
        {
            // Uses the same new-user test as DiamondAwardRange; every other player draws from
            // HBMoneyMinAward.
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 <= 5 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
            {
                return HBMoneyMaxAward.Range();
            }
            else
            {
                return HBMoneyMinAward.Range();
            }
        }
    }

    #endregion
    #endregion



    #region DowmloadValue
    
    /// <summary>
    /// 是否联网更新表数据
    /// </summary>
    public static bool IsSyncData = false;

    /// <summary>
    /// Start sets IsNeedSync when this flag or IsSyncData is still false.
    /// </summary>
    public static bool IsSyncTime = false;

    public static bool IsNeedSync = false;
    #endregion

    public void TestSync()
    {
        // Sets both sync flags together, which makes Start skip setting IsNeedSync.
        IsSyncData = IsSyncTime = true;
    }
    void Update()
    {
    }
    #endregion
}
