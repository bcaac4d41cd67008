/*
 * Runs the tap-timing round on the play screen. While IPlay is set, FixedUpdate advances
 * powerSlider; a tap reads its result, adds a score through GameManager's formula, animates the
 * experience number, then calls StartGame again. After Schedule taps (2, or 3 above level 50),
 * AddPower compares the total in oldPower with LevelSlider's maximum, records a level-up or a
 * failure, and GoWin starts GameManager.GoSettlement. GameManager.Start must call
 * PlayControllerInit before any round, because that is where the Role objects are found and the
 * click listener is wired.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System;
using UnityEngine.UI;
using DG.Tweening;
public class PlayController : MonoBehaviour
{
    private static PlayController ins;
    /// <summary>
    /// Assigned in Awake; GameManager.Start and GoMain reach this component through it.
    /// </summary>
    public static PlayController Ins;

    public SkeletonAnimation skeletonGraphic;
    public Animator play_ani;
    public Text gainExp_text;//获得经验数值显示
    public Text maxExp_text;//最大经验
    public Text currPowerNum_text;
    public ExGroup[] ExGroup;
    public GameObject perfect;
    public GameObject perfect2;
    public GameObject perfect3;
    /// <summary>
    /// Set by StartGame/ResetPlay and cleared by up, so each slider run accepts one tap.
    /// </summary>
    public bool IPlay;//是否打开游戏界面
    public RandArticlePower powerSlider;
    public Toggle[] ScheduleIdentification;
    public Slider LevelSlider;
    public Slider fakeSlider;
    public Button click;
    public GameObject Win_Ani;
    private GameObject perfect_Ani;

    private Camera playerCamera;
    private Camera bgCamera;
    /// <summary>
    /// 玩家对象
    /// </summary>
    private Transform playGo;
    /// <summary>
    /// Passed to powerSlider.Init by ResetPlay; every tap sets it false.
    /// </summary>
    public bool IsRestPwoerNum = true;
    private Spine.AnimationState spineAnimationState;
    private int currSchedule;
    /// <summary>
    /// Score gathered across the taps of one round. Tool.NumWalk updates it by ref, AddPower
    /// compares it with LevelSlider.maxValue, and GoWin hands it to GoSettlement. OneStartGame and
    /// PlayControllerInit reset it to 0.
    /// </summary>
    private float oldPower;
    private int index;
    private float currZhi;

    #region 打枪背景
    public GameObject Lqian;
    public GameObject Rqian;
    /// <summary>
    /// Found by path in PlayControllerInit; shown only while a perfect-tap animation plays.
    /// </summary>
    private GameObject LpenQiang;
    private GameObject RpenQiang;
    #endregion

    /// <summary>
    /// Perfect taps since OneStartGame; it selects the perfect effect and raises the perfect-tap
    /// rank.
    /// </summary>
    private int continuous;
    #region 角色升级
    /// <summary>
    /// Set from AddLevelGrade when a level completes; GoWin reads it and then resets it to Not.
    /// </summary>
    private RoleUpgradeType roleUpgradeType;
    #endregion

    #region 属性值
    /// <summary>
    /// Taps per round; the level-50 threshold matches LevelNumValueFormula.
    /// </summary>
    public int Schedule
    {
        get
        {
            if(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade <= 50)
            {
                return 2;
            }else
            {
                return 3;
            }
        }
    }
    /// <summary>
    /// 完美特效
    /// </summary>
    public GameObject Perfect_Ani
    {
        get
        {
            if (perfect_Ani == null)
            {
                // GameObject.Find only returns active objects, so "player" must be active;
                // transform.Find also finds the inactive child.
                perfect_Ani = GameObject.Find("player").transform.Find("wanmeitexiao").gameObject;
            }
            return perfect_Ani;
        }
    }
    /// <summary>
    /// 计数器赋值
    /// </summary>
    private int CurrSchedule
    {
        get
        {
            return currSchedule;
        }
        // Every assignment refreshes the toggle row, including the reset to 0 in StartGame.
        set
        {
            currSchedule = value;
            SetScheduleIdentification(currSchedule);

        }
    }
    private int CurrExGroup
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrExGroup();
        }
    }
    #endregion
    private void Awake()
    {
        Ins = this;
    }
    #region 初始化
    public void PlayControllerInit()
    {
        #region 背景打枪效果初始化
        // Both paths must match the Role hierarchy exactly; if a node is renamed, Find returns
        // null and SetActive throws.
        LpenQiang = GameObject.Find("Role/SkeletonUtility-SkeletonRoot/root/st/st2/yling/yb/yb1/ys/lz2");
        RpenQiang = GameObject.Find("Role/SkeletonUtility-SkeletonRoot/root/st/st2/yling/yling3/zb/zs/lz1");
        LpenQiang.SetActive(false);
        RpenQiang.SetActive(false);
        #endregion
        #region 通用初始化
        for(int i =0; i < ScheduleIdentification.Length; i++)
        {
            // With three toggles and a level of 50 or less, the third toggle is hidden.
            if(i > Schedule - 1)
            {
                ScheduleIdentification[i].gameObject.SetActive(false);
            }
        }
        LevelSlider.maxValue = CurrExGroup;
        fakeSlider.maxValue = CurrExGroup;
        LevelSlider.value = 0;
        fakeSlider.value = 0; 
        gainExp_text.text = 0.ToString("0");
        maxExp_text.text = LevelSlider.maxValue.ToString();
        oldPower = 0;
        skeletonGraphic = GameObject.Find("Role").GetComponent<SkeletonAnimation>();
        skeletonGraphic.AnimationName = "teshu2";
            skeletonGraphic.state.Start += delegate (TrackEntry trackEntry)
            {
                Debug.Log(string.Format("track {0} started a new animation.", trackEntry.TrackIndex));
            };
        // HandleEvent spawns the firing effects when the Spine animation raises LEvent or REvent.
        skeletonGraphic.state.Event += HandleEvent;

        Init();
        UpdatePlay();
        click.onClick.AddListener(up);
        #endregion
    }
    #region 动画事件图片出现

    /// <summary>
    /// Each event instantiates its prefab at the world position of a bone found by path; this
    /// method never destroys the instances.
    /// </summary>
    private void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        Debug.Log(trackEntry.TrackIndex);
        Debug.Log(e.Data.Name);
        if (e.Data.Name == "LEvent")
        {
            var go = Instantiate(Lqian);
            go.transform.position = GameObject.Find("Role/SkeletonUtility-SkeletonRoot/root/st/st2/yling/yling3/zb/zs").transform.position;
        }
        if (e.Data.Name == "REvent")
        {
            var go = Instantiate(Rqian);
            go.transform.position = GameObject.Find("Role/SkeletonUtility-SkeletonRoot/root/st/st2/yling/yb/yb1/ys").transform.position;
        }
    }
    #endregion
    /// <summary>
    /// 初始化滑动条位置
    /// </summary>
    public void Init(bool isrest =true)
    {
        powerSlider.Init(isrest);
    }
    #endregion
    #region 游戏模式切换
    public void OneStartGame()
    {
        // Resets the perfect streak and the score total, which makes this the entry point for a
        // fresh round.
        continuous = 0;
        Debug.Log("第一次开始");
        oldPower = 0;
        StartGame();
    }

    public void StartGame()
    {
        // With Schedule 2, the first tap leaves CurrSchedule at 1 and the slider restarts; the
        // second makes it 2, so AddPower runs and the count returns to 0. AddPower runs before the
        // reset, so it sees the full count.
        if (CurrSchedule >= Schedule)
        {
            AddPower();
            CurrSchedule = 0;
        }
        else
        {
            // The guide step advances only after the first tap of a round.
            if (UnityDoDesSingle<GuideManager>.Get.IBeStart && CurrSchedule != 0)
            {
                UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
            }

            ResetPlay();
            IPlay = true;

        }
    }

    /// <summary>
    /// 玩家升级形象发生变化
    /// </summary>
    private void MayUpgradeRole()
    {
        playGo.GetComponentInChildren<PlayerSwitchWeapons>().SetColor(Color.black);
    }
    /// <summary>
    /// Replaces the player model. The old instance is hidden, the "weapon" pool is cleared, and the
    /// instance is destroyed. The prefab for the current role is then loaded from Resources/newRole
    /// and placed under the "player" child named after the roleId.
    /// </summary>
    public void UpdatePlay()
    {
        if (playGo != null)
        {
            // Destroy takes effect only at the end of the frame, so hiding first removes the old
            // model from view at once.
            playGo?.gameObject.SetActive(false);
            UnityDoDesSingle<GOPoolManager>.Get.RemoveAll("weapon");
            UnityEngine.Object.Destroy(playGo.gameObject);
        }
        Transform _player = GameObject.Find("player").transform;
        var player = Resources.Load<GameObject>("newRole/" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().GetCurrRoleName);
        if (player != null)
        {
            playGo = UnityEngine.Object.Instantiate(player, _player.Find(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().roleId.ToString())).transform;
            playGo.gameObject.SetActive(true);
            playGo.localPosition = new Vector2(0, -23f);
            play_ani = playGo.GetComponentInChildren<Animator>();
            playGo.GetComponentInChildren<PlayerSwitchWeapons>().OneSwitchWeapons();
        }
        else
        {
            Debug.LogError("人物没有找到");
        }
    }

    /// <summary>
    /// The slider advances on the fixed timestep, not per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        if (IPlay)
        {
            currZhi = powerSlider.AddPowerValue();
        }
    }

    /// <summary>
    /// Turns on and pulses the first index toggles and turns the rest off, then hides those beyond
    /// Schedule. With index 2 and Schedule 3, toggles 0 and 1 pulse and toggle 2 stays off.
    /// </summary>
    private void SetScheduleIdentification(int index)
    {

        for (int i = 0; i < ScheduleIdentification.Length; i++)
        {
            ScheduleIdentification[i].gameObject.SetActive(true);
            if (i <= index - 1)
            {
                ScheduleIdentification[i].isOn = true;
                ScheduleIdentification[i].transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f).SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                ScheduleIdentification[i].isOn = false;
            }
            if (i > Schedule - 1)
            {
                ScheduleIdentification[i].gameObject.SetActive(false);
            }


        }
    }

    /// <summary>
    /// Unlike PlayControllerInit, this leaves the slider values untouched and only resets the
    /// maximums and texts.
    /// </summary>
    public void InitLevelSlider()
    {
        LevelSlider.maxValue = CurrExGroup;
        fakeSlider.maxValue = CurrExGroup;
        gainExp_text.text = 0.ToString("0");
        maxExp_text.text = LevelSlider.maxValue.ToString();
    }

    /// <summary>
    /// The level is reported to statistics before AddLevelGrade raises it. On success, fakeSlider
    /// drains over 3 and the level slider is reinitialized unless the upgrade is an Advance, which
    /// GoMain handles; PassLevelNum is then saved. On failure, it drains over 1 and the round
    /// reports a loss.
    /// </summary>
    private void AddPower()
    {
        SetScheduleIdentification(CurrSchedule);
        if (oldPower >= LevelSlider.maxValue)
        {
            UnityDoDesSingle<StatisticsManager>.Get.FinishLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
            roleUpgradeType = UnityDoDesSingle<GameDataManager>.Get.AddLevelGrade(1);
            #region 经验条变化
            fakeSlider.DOValue(0, 3).OnComplete(() =>
            {
                if (roleUpgradeType != RoleUpgradeType.Advance)
                {
                    InitLevelSlider();
                }
                GoWin(true);
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum++;
                JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            });
            #endregion
        }
        else
        {
            fakeSlider.DOValue(0, 1).OnComplete(() =>
            {
                gainExp_text.text = 0.ToString("0");
                maxExp_text.text = LevelSlider.maxValue.ToString();
                GoWin(false);

                UnityDoDesSingle<StatisticsManager>.Get.FailLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
            });
        }
    }
    #region 过关界面打开
    /// <summary>
    /// With no upgrade, settlement starts at once. Otherwise streamers and a sound play first. An
    /// Advance defers the role swap to GoMain through isAdvance, with no wait; other upgrades
    /// rebuild the player now and delay settlement by 2 seconds.
    /// </summary>
    public void GoWin(bool iswin)
    {
        gainExp_text.text = 0.ToString("0");
        maxExp_text.text = LevelSlider.maxValue.ToString();
        if (roleUpgradeType == RoleUpgradeType.Not)
        {

            StartCoroutine(GameManager.Ins.GoSettlement(oldPower, iswin));
        }
        else
        {
            float wiatTime = 2f;
            if (roleUpgradeType == RoleUpgradeType.Advance)
            {
                GameManager.Ins.isAdvance = true;
                wiatTime = 0;
            }
            else
            {
                UpdatePlay();
            }
            // Reset before settlement, so the next GoWin starts from Not unless AddPower sets it
            // again.
            roleUpgradeType = RoleUpgradeType.Not;

            Transform player_display = GameObject.Find("player").transform;
            player_display.Find("caidai").gameObject.SetActive(true);
            player_display.Find("caidai (1)").gameObject.SetActive(true);
            UnityDoDesSingle<AudioManager>.Get.PlaySound("欢呼");
            StartCoroutine(GameManager.Ins.GoSettlement(oldPower, iswin, wiatTime));
        }
    }
    #endregion
    /// <summary>
    /// 阻止连点
    /// </summary>
    private void ResetPlay()
    {
        powerSlider.Init(IsRestPwoerNum);

        IPlay = true;
    }
    public void SetMaxPower(int max)
    {
        powerSlider.maxPower = max;
        powerSlider.Init(true);
    }

    /// <summary>
    /// Returns a when it is at most max, otherwise max.
    /// </summary>
    private float MaxNum(float a, float max)
    {
        if (a <= max)
        {
            return a;

        }
        else
        {
            return max;
        }
    }
    #region 连点实时效果
    private void PerfectContinuous()
    {
        // Only the first three perfects restart an effect, by switching it off and on again; from
        // the fourth on none plays, but the count keeps rising.
        switch (continuous)
        {
            case 0:
                perfect.SetActive(false);
                perfect.SetActive(true);
                break;
            case 1:
                perfect2.SetActive(false);
                perfect2.SetActive(true);
                break;
            case 2:
                perfect3.SetActive(false);
                perfect3.SetActive(true);
                break;
        }
        continuous++;
    }
    #endregion
    private void up()
    {
        if (IPlay)
        {
            if (UnityDoDesSingle<GuideManager>.Get.IBeStart)
            {
                UnityDoDesSingle<GuideManager>.Get.StopGuideOver();
            }
            float power = powerSlider.Judge(out index);
            Debug.LogWarning(power);

            #region 不是一种情况
            // 未提速+提速
            if (power != 1.2f)
            {
                IsRestPwoerNum = false;
                skeletonGraphic.AnimationState.SetAnimation(0, "putong", true);

                // Speed 3 plays the animation at 1.3 times normal speed here, and at 1.6 in the
                // perfect branch.
                skeletonGraphic.timeScale = 1f + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().speedAttribute.speed * 0.1f;
                CurrSchedule += 1;
                float sumPower = oldPower + GameManager.Ins.ScoreComputationalFormula(power);
                Win_Ani.gameObject.SetActive(true);
                // NumWalk moves oldPower toward sumPower while updating the text and fakeSlider.
                // Its callback restores the idle animation and calls StartGame, which either
                // restarts the slider or ends the round.
                Tool.NumWalk(ref oldPower, gainExp_text, sumPower, 4, fakeSlider, () =>
                {
                    skeletonGraphic.AnimationState.SetAnimation(0, "teshu2", true);
                    skeletonGraphic.timeScale = 1f;
                    StartGame();
                    Win_Ani.gameObject.SetActive(false);
                });
            }
            #region 是一种情况
            else
            {
                UnityDoDesSingle<AudioManager>.Get.PlaySound("欢呼");
                LpenQiang.SetActive(true);
                RpenQiang.SetActive(true);


                PerfectContinuous();
                //打枪动画
                IsRestPwoerNum = false;
                skeletonGraphic.AnimationState.SetAnimation(0, "teshu", true);
                skeletonGraphic.timeScale = 1f + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().speedAttribute.speed * 0.2f;
                CurrSchedule += 1;
                // PerfectContinuous has already incremented continuous, so the first perfect uses
                // rank 1.2 and the second uses 1.3.
                float sumPower = this.oldPower + GameManager.Ins.ScoreComputationalFormula(power + (0.1f) * (continuous - 1));
                Debug.Log( "需要增加" + sumPower);
                Win_Ani.gameObject.SetActive(true);
                Tool.NumWalk(ref oldPower, gainExp_text, sumPower, 6, fakeSlider, () =>
                {
                    LpenQiang.SetActive(false);
                    RpenQiang.SetActive(false);

                    skeletonGraphic.AnimationState.SetAnimation(0, "teshu2", true);
                    skeletonGraphic.timeScale = 1f;
                    StartGame();
                    Debug.Log("sumPower" + this.oldPower);
                    Win_Ani.gameObject.SetActive(false);
                });

            }
            #endregion
            // Cleared in both branches, so later taps are ignored until StartGame sets it again
            // through ResetPlay.
            IPlay = false;
        }

        #endregion
    }
    #endregion


}
