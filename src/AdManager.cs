/*
 * Rotates rewarded-video ads across five platforms in a persisted priority order. Each platform
 * may count a set number of rewards within a time window before the next one takes over.
 * ShowRewardAd checks the network, a busy flag and the daily quota, and then SelectAd shows the
 * current platform's ad after a short delay. GetReward records a granted reward: it counts the
 * view, applies CutRule, preloads the next ad and runs the caller's action. The slot index,
 * per-platform counts and reward timestamps live in one AdModel that is read lazily through
 * JsonTool and written back by Save. Awake must run before SetRank, SetEachNum or SetMaxTime,
 * because those use the platform fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class AdManager : UnityDoDesSingle<AdManager>
{
    /// <summary>
    /// Display order of the platforms; CurrAd is priority[currPriority], so the array must keep
    /// five entries to match the wrap in NextAd.
    /// </summary>
    Number[] priority;
    /// <summary>
    /// Counts calls to ShowFullScreenVideoAd since the last interstitial; it is not persisted, so
    /// it restarts at 0 each session.
    /// </summary>
    int playNum = 0;
    Number csjNumber;
    Number ylbNumber;
    Number ylhNumber;
    Number ksNumber;
    Number sigmobNumber;
    /// <summary>
    /// The caller's flag from the last ShowRewardAd, handed to GameDataManager.Subtract when the
    /// reward bookkeeping runs.
    /// </summary>
    bool isresidue;



    /// <summary>
    /// True while a reward request is being set up; it blocks a second ShowRewardAd until
    /// SelectAd's delayed step, the quota exit or GetReward clears it.
    /// </summary>
    public bool isBeReawrd = false;
    void Awake()
    {
        // Going through the lazy getters creates the five backing fields, which GetNumber,
        // SetEachNum and SetMaxTime then read directly; the default order is Csj, Ylb, Ylh, Ks,
        // SigMob.
        priority = new Number[] { CsjNumber, YlbNumber, YlhNumber, KsNumber, SigmobNumber };
    }
    AdModel adModel;
    /// <summary>
    /// Index into priority, stored in AdModel so the chosen platform survives restarts; every
    /// assignment saves the whole model.
    /// </summary>
    int currPriority
    {
        get
        {
            return AdModel.currPriority;
        }
        set
        {
            AdModel.currPriority = value;
            Save();
        }
    }
    /// <summary>
    /// Read from JsonTool on first access and cached afterwards; Number.currNum also reads and
    /// writes its counts through this instance.
    /// </summary>
    public AdModel AdModel
    {
        get
        {
            if (adModel == null)
            {
                adModel= JsonTool.Read<AdModel>();
            }
            return adModel;
        }
    }
    /// <summary>
    /// Each platform getter creates its Number on first use with a default cap, a name key and an
    /// id; for example, Csj may count 3 rewards per window and reports id 1. The name string is the
    /// key that LoadRewardAd, SelectAd and Number.currNum switch on.
    /// </summary>
    public Number CsjNumber
    {
        get
        {
            if (csjNumber == null)
            {
                csjNumber = new Number(3, "CsjNumber", 1);
            }
            return csjNumber;
        }

        set
        {
            csjNumber = value;
        }
    }
    public Number YlbNumber
    {
        get
        {
            if (ylbNumber == null)
            {
                ylbNumber = new Number(5, "YlbNumber", 2);
            }
            return ylbNumber;
        }
        set
        {
            ylbNumber = value;
        }
    }
    public Number YlhNumber
    {
        get
        {
            if (ylhNumber == null)
            {
                ylhNumber = new Number(1, "YlhNumber", 3);
            }
            return ylhNumber;
        }
        set
        {
            ylhNumber = value;
        }
    }

    public Number KsNumber
    {
        get
        {
            if (ksNumber == null)
            {
                ksNumber = new Number(1, "KsNumber", 4);
            }
            return ksNumber;
        }
        set
        {
            ksNumber = value;
        }
    }
    public Number SigmobNumber
    {

        get
        {
            if (sigmobNumber == null)
            {
                // The key is spelled SigMobNumber, with a capital M, to match the case labels in
                // this class and in Number.
                sigmobNumber = new Number(1, "SigMobNumber", 4);
            }
            return sigmobNumber;
        }
        set
        {
            sigmobNumber = value;
        }
    }

    /// <summary>
    /// The platform in the current priority slot; a saved currPriority outside 0–4 makes the array
    /// index throw.
    /// </summary>
    Number CurrAd
    {
        get
        {
            return priority[currPriority];
        }
    }
    /// <summary>
    /// Maps the platform codes 1–5 used by SetRank to the backing fields; any other code falls to
    /// SigMob, and a field not yet created by Awake comes back null.
    /// </summary>
    Number GetNumber(int name)
    {
        switch (name)
        {
            case 1: return csjNumber;
            case 2: return ylbNumber;
            case 3: return ylhNumber;
            case 4: return ksNumber;
            default: return sigmobNumber;
        }
    }

    /// <summary>
    /// 设置优先级
    /// </summary>
    public void SetRank(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex = 0, int SigmobIndex = 10)
    {
        // Each entry pairs a caller-given weight with a platform code; a larger weight means an
        // earlier slot.
        List<adrand> lt = new List<adrand>();
        lt.Add(new adrand { index= CsjIndex, name = 1 });
        lt.Add(new adrand{ index= YlbIndex, name = 2 });
        lt.Add(new adrand { index = YlhIndex, name = 3 });
        lt.Add(new adrand { index = KsIndex, name = 4 });
        lt.Add(new adrand { index = SigmobIndex, name = 5 });
        //排序，越大越靠前
        lt.Sort((adrand x, adrand y) =>
        {
            // Sorts by descending weight. For example, SetRank(3, 1, 2) with the defaults Ks 0 and
            // SigMob 10 gives SigMob, Csj, Ylh, Ylb, Ks. List.Sort is not stable, so equal weights
            // have no fixed order.
            return -(x.index).CompareTo(y.index);
        });
        // Overwrites priority in place without resetting currPriority, so the current slot now
        // points at whichever platform landed there.
        for(int i=0;i< lt.Count; i++)//越大越靠前
        {
            Debug.Log(GetNumber(lt[i].name).ToString());
            priority[i]=GetNumber(lt[i].name);
        }

        for (int i = 0; i < priority.Length; i++)//越大越靠前
        {
            Debug.Log(string.Format("优先级{0}",i+1)+priority[i].ToString());
        }
    }
    /// <summary>
    /// 设置每个平台最大展示次数
    /// </summary>
    public void SetEachNum(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex, int SigmobIndex = 1)
    {
        // These caps are what CutRule compares currNum against; the cap for a platform also
        // decides whether LoadRewardAd uses it at all.
        csjNumber.targetNum = CsjIndex;
        ylbNumber.targetNum = YlbIndex;
        ylhNumber.targetNum = YlhIndex;
        ksNumber.targetNum = KsIndex;
        sigmobNumber.targetNum = SigmobIndex;
        for (int i = 0; i < priority.Length; i++)//越大越靠前
        {
            Debug.Log(string.Format("最多展示次数{0}", priority[i].targetNum) + priority[i].ToString());
        }
    }
    /// <summary>
    /// 设置广告上线最大时间间隔
    /// </summary>
    public void SetMaxTime(int CsjIndex, int YlbIndex, int YlhIndex, int KsIndex, int SigmobIndex = 1800)
    {


        // Window lengths in seconds, compared in CutRule with the age of the oldest recorded
        // reward.
        csjNumber.maxTime = CsjIndex;
        ylbNumber.maxTime = YlbIndex;
        ylhNumber.maxTime = YlhIndex;
        ksNumber.maxTime = KsIndex;
        sigmobNumber.maxTime = SigmobIndex;
        for (int i = 0; i < priority.Length; i++)//越大越靠前
        {
            Debug.Log(string.Format("最大时间间隔{0}", priority[i].maxTime) + priority[i].ToString());
        }
    }

    /// <summary>
    /// Sliding-window check run after each counted reward. When the current platform reaches its
    /// cap, the oldest timestamp decides the outcome: if it is older than maxTime, that entry is
    /// dropped and the count drops by one, so the platform stays. Otherwise the platform is
    /// switched. Example: cap 3, window 3600 s, third reward just counted; a first reward 1000 s
    /// ago switches, while one 4000 s ago leaves the count at 2.
    /// </summary>
    void CutRule()
    {
        if (CurrAd.currNum >= CurrAd.targetNum)
        {
            string str = AdModel.adTime[0];
            // adTime entries are written with DateTime.Now.ToString() and parsed here under the
            // same current culture; the list is never empty here, because GetReward adds an entry
            // just before calling this.
            var timeStamp = Convert.ToDateTime(str);//获得年月日时分秒
            if (DateTime.Now.Subtract(timeStamp).TotalSeconds > CurrAd.maxTime)//超过请去量
            {
                AdModel.adTime.Remove(str);
                CurrAd.currNum -= 1;
                Save();
                Debug.Log(string.Format("没有在规定时间内达到广告请求上线，当前平台{0}已看广告次数减一，从新设置新的第一次观看广告时间:{1}-----{2}",CurrAd.ToString(), DateTime.Now.Subtract(timeStamp).TotalSeconds,CurrAd.targetNum));
            }
            else//没超过
            {
                // Passes false because GetReward calls LoadRewardAd right after this, and that
                // call already loads the new platform's ad.
                NextAd(false);
                AdModel.adTime = new List<string>();
                Save();
                Debug.Log(string.Format("规定时间内达到广告请求上线，切换到下一个平台{0}----{1}", CurrAd.ToString(),CurrAd.targetNum));
            }
        }
        else
        {
            Debug.Log("没有达到这个平台时间内最大请求上线！:" + CurrAd.targetNum);
        }
    }

    /// <summary>
    /// Clears the ad-open flag 0.2 s later rather than at once.
    /// </summary>
    public void Close()
    {
        StartCoroutine(Tool.DelayedAction(()=>{
            GameManager.IsOpenSing = false;
        },0.2f));
    }

    /// <summary>
    /// Marks an ad as open and sends the current platform's id to HttpTool.PostVerify.
    /// </summary>
    public void PostVerify()
    {
        GameManager.IsOpenSing = true;
        UnityDoDesSingle<HttpTool>.Get.PostVerify(CurrAd.ToId());
    }
    /// <summary>
    /// 获得广告奖励
    /// </summary>
    public void GetReward()
    {
        isBeReawrd = false;
        UnityDoDesSingle<StatisticsManager>.Get.SendAdEvent();
        // After 0.5 s this runs the reward bookkeeping: a timestamp, counting and rotation, a
        // preload of the next ad, the reports, the GameDataManager.Subtract call and the adv task
        // refresh, and then the stored action.
        StartCoroutine(Tool.DelayedAction(()=> {//打开广告关闭时消失
            // The timestamp is recorded even for download-task rewards, although only normal
            // rewards raise currNum.
            AdModel.adTime.Add(DateTime.Now.ToString());
            isBeReawrd = false;
            if (!isDownLoadTask)//不是应用下载任务
            {
                CurrAd.currNum += 1;//当前广告平台计数
                CutRule();//距离超广告计数事件判定  
            }


            // Runs after CutRule, so the preload targets the platform chosen by any switch.
            LoadRewardAd();
            isDownLoadTask = false;
            UnityDoDesSingle<HttpTool>.Get.SendAds();//广告上报给后台
            UnityDoDesSingle<StatisticsManager>.Get.SendEvent();
            UnityDoDesSingle<GameDataManager>.Get.Subtract(isresidue);

            UnityDoDesSingle<TaskManager>.Get.RefreshTask(new TaskArgs() { sign = "adv", amount = 1});

            // Cleared after running, so a later reward cannot replay the same action.
            RewardAction?.Invoke();
            RewardAction = null;
            isBeReawrd = false;
            Save();
        },0.5f));
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    public void LoadRewardAd()
    {
        Debug.Log("加载广告"+ CurrAd.ToString());
        // A cap of zero disables a platform: NextAd moves to the next slot and calls back here to
        // load that one.
        if (CurrAd.targetNum == 0)
        {
            NextAd(true);
            return;
        }
        // Dispatches on the Number's name key; a name outside the five cases loads nothing.
        switch (CurrAd.ToString())
        {
            case "CsjNumber":
                UnityDoDesSingle<CsjAdManager>.Get.LoadRewardVideoAd();
                break;
            case "YlbNumber":
                UnityDoDesSingle<YlbAdManager>.Get.LoadRewardVideoAd();
                break;
            case "YlhNumber":
                YlhAdManager.LoadReweadVideoAd();
                break;
            case "KsNumber":
                UnityDoDesSingle<KsAdManager>.Get.LoadRewardVideoAd();
                break;
            case "SigMobNumber":
                UnityDoDesSingle<SigMobAdManager>.Get.LoadRewardVideoAd();
                break;
        }
    }

    public Action RewardAction;

    bool isInit = false;
    public bool isDownLoadTask = false;

    /// <summary>
    /// Guarded by isInit, so the platform SDK setup runs at most once per AdManager instance.
    /// </summary>
    public void InitializeAllAd()
    {
        if (isInit)
            return;
        isInit = true;
        UnityDoDesSingle<CsjAdManager>.Get.InitAd();
        UnityDoDesSingle<YlbAdManager>.Get.Init();
        YlhAdManager.Init();
        UnityDoDesSingle<KsAdManager>.Get.Init();
        UnityDoDesSingle<SigMobAdManager>.Get.Init();
    }
    public void ShowSplashAd()
    {
        UnityDoDesSingle<AudioManager>.Get.PauseBg();
        UnityDoDesSingle<CsjAdManager>.Get.ShowSplashAd();
    }
    /// <summary>
    /// Persisted in PlayerPrefs as 1 or 0, so the alternation below carries across restarts.
    /// </summary>
    public bool adId
    {
        get
        {
            return PlayerPrefs.GetInt("AdId",0)==1;
        }
        set
        {
            PlayerPrefs.SetInt("AdId",value?1:0);
        }
    }
    
    //应用下载任务领取奖励
    public void ShowDownLoadTastReward()
    {
        // Download-task rewards alternate between Csj (platform 0) and Ylb (platform 1).
        // isDownLoadTask makes GetReward skip the per-platform count for them.
        if (!adId)
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.StartTaskPlatform = 0;
            UnityDoDesSingle<CsjAdManager>.Get.DirectShowRewardVideoAd();
        }         
        else
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.StartTaskPlatform = 1;
            UnityDoDesSingle<YlbAdManager>.Get.DirectShowRewardVideoAd();
        }
        isDownLoadTask = true;
        adId = !adId;
    }
    /// <summary>
    /// 展示奖励视频广告
    /// </summary>
    /// <param name="action">奖励得到执行</param>
    public void ShowRewardAd(Action action=null, bool isresidue = false)
    {
        // Checks run in order: network, then the busy flag, then the daily quota. The quota exit
        // clears the flag it has just set, and exempt players get GetReward without any ad.
        if (!GameManager.IsHaveWifi)
        {

            Tooltip.ShowTooltip("此功能暂未开启");
            return;
        }
        Debug.Log("可以看广告吗---" + isBeReawrd);
        if (isBeReawrd)
        {
            Tooltip.ShowTooltip("广告正在努力加载！");
            return;
        }
        isBeReawrd = true;
        this.isresidue = isresidue;
        RewardAction = action;
        int num =0;
        // A num of zero or less ends the request with the quota-used tooltip.
        UnityDoDesSingle<GameDataManager>.Get.GetAwardMultiplicity(out num,true);
        if (num<=0)
        {
            isBeReawrd = false;
            Tooltip.ShowTooltip("今日广告次数已用完！");
            return;
        }
        Debug.Log("今天已经看了"+(30-num));
        if (GameManager.IsExemptAd)
        {
            GetReward();
            return;
        }
        SelectAd();
    }

    /// <summary>
    /// 展示抽插视频广告
    /// </summary>
    public void ShowFullScreenVideoAd()
    {
        // Levels up to 6 never get an interstitial.
        int i = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade;
        if (i <= 6)//新手的限制不让显示
        {
            return;
        }
        playNum ++;
        Debug.Log(string.Format("已玩{0}关",playNum));
        UnityDoDesSingle<CsjAdManager>.Get.LoadFullScreenVideoAd();
        int minNum = 3;
        // Preloads on every call and shows on every third one, or on the first call of a session
        // at level 7. For example, at level 7 calls 1, 4, 7 show; starting at level 8, calls 3, 6,
        // 9 show.
        if (playNum>= minNum||((i ==7|| i ==6)&& (!isAd&&playNum==1)))
        {
            isAd = true;
            Debug.Log("展示全屏广告");
            playNum = 0;
            UnityDoDesSingle<StatisticsManager>.Get.SendSceneAdEvent();
            // The show is delayed 0.1 s after the preload call and sets the ad-open flag.
            StartCoroutine(Tool.DelayedAction(() => {//打开广告关闭时消失
                UnityDoDesSingle<CsjAdManager>.Get.ShowExpressFullScreenVideoAd();
                GameManager.IsOpenSing = true;
            },0.1f));
        }      
    }
    /// <summary>
    /// Set by the first interstitial, so the level-7 early show happens at most once per session.
    /// </summary>
    bool isAd = false;
    /// <summary>
    /// 展示信息流
    /// </summary>
    public void ShowFeedAd()
    {
        UnityDoDesSingle<CsjAdManager>.Get.ShowExpressFeedAd();
        GameManager.IsOpenFee = true;
    }

    /// <summary>
    /// The feed-open flag is cleared 1.3 s after the hide call.
    /// </summary>
    public void DisFeedAd()
    {
        UnityDoDesSingle<CsjAdManager>.Get.DisFeedAd();
        StartCoroutine(Tool.DelayedAction(() => {//打开广告关闭时消失
            GameManager.IsOpenFee = false;
        },1.3f));
    }
    /// <summary>
    /// Shows the current platform's reward video 0.2 s later and clears isBeReawrd just before; a
    /// name outside the five cases shows nothing while IsOpenSing stays set.
    /// </summary>
    void SelectAd()
    {
        UnityDoDesSingle<HttpTool>.Get.GetPassportNow();
        GameManager.IsOpenSing = true;
        StartCoroutine(Tool.DelayedAction(()=> {//打开广告关闭时消失
            isBeReawrd = false;
            switch (CurrAd.ToString())
            {
                case "CsjNumber":
                    UnityDoDesSingle<CsjAdManager>.Get.ShowExpressRewardAd();
                    break;
                case "YlbNumber":
                    UnityDoDesSingle<YlbAdManager>.Get.ShowRewardVideoAd();
                    break;
                case "YlhNumber":
                    YlhAdManager.ShowReweadVideoAd();
                    break;
                case "KsNumber":
                    UnityDoDesSingle<KsAdManager>.Get.ShowReweadVideoAd();
                    break;
                case "SigMobNumber":
                    UnityDoDesSingle<SigMobAdManager>.Get.ShowRewardVideoAd();
                    break;
            }
        },0.2f));
    }

    /// <summary>
    /// 切换下个广告平台
    /// </summary>
    public void NextAd(bool isload = true)
    {
        // Resets the outgoing platform's count before the slot moves, wraps from slot 4 back to 0
        // and clears the shared timestamp list, saving each step.
        CurrAd.currNum = 0;
        currPriority += 1;
        if (currPriority > 4)
        {
            currPriority = 0;
        }
        AdModel.adTime = new List<string>();
        Save();
        if (isload)
        {
            LoadRewardAd();
        }
    }

    /// <summary>
    /// Writes the whole AdModel, including counts, slot and timestamps.
    /// </summary>
    public void Save()
    {
        JsonTool.Save(AdModel);
    }
    /// <summary>
    /// Pairs a ranking weight (index) with a platform code (name) for SetRank's sort.
    /// </summary>
    struct adrand
    {
        public int index;
        public int name;
    }
}
