/*
 * Runs the lucky wheel. A remaining-spin count kept in PlayerPrefs (default 10) picks a prize for
 * each spin, a DOTween rotation turns the wheel, and on completion an AwardPanel shows the prize.
 * BeganToDraw gates spins on the count and on weatherCurrentRun, which stays true from spin start
 * until the tween finishes and also blocks Close. Counts 8, 5 and 2 need a rewarded ad before
 * spinning. RefreshAward must run before a spin that uses newawardConfigs, because those entries
 * start with zero gold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 奖励配置
/// </summary>
public class AwardConfig
{
    /// <summary>
    /// 概率
    /// </summary>
    public float probability;
    /// <summary>
    /// 旋转到目标奖品的角度
    /// </summary>
    public float angle;
    /// <summary>
    /// 金币奖励
    /// </summary>
    public int glod;
    /// <summary>
    /// 红包奖励
    /// </summary>
    public int hb;
}
/// <summary>
/// 幸运转盘控制脚本
/// </summary>
public class LuckyTruntableControllerScript : MonoBehaviour
{
    #region 成员
    private Button starLuckyTruntable_but;
    /// <summary>
    /// 剩余抽奖次数
    /// </summary>
    private int getNum
    {
        get { return PlayerPrefs.GetInt("LuckyDrow", 10); }
        set { PlayerPrefs.SetInt("LuckyDrow", value); }
    }

    private Transform luckyPointer;//指针
    public Text tootip;

    /// <summary>
    /// 显示可抽奖次数文本
    /// </summary>
    private Text showLuckyDrow_Text;

    /// <summary>
    /// 奖品列表
    /// </summary>
    List<AwardConfig> awardConfigs;

    /// <summary>
    /// True from spin start until the rotation tween completes; while it is set, new spins and
    /// Close are refused.
    /// </summary>
    private bool weatherCurrentRun = false;

    public Sprite[] sprites;

    #endregion
    private void Awake()
    {
        awardConfigs = new List<AwardConfig> {
            new AwardConfig{probability =10,angle = 40,glod=200},
            new AwardConfig{probability =20,angle = 40,hb=200},
            new AwardConfig{probability =30,angle = 40,hb=200},

        };
        // Persists the default of 10 spins so the key exists before the first spin.
        if (!PlayerPrefs.HasKey("LuckyDrow"))
        {
            PlayerPrefs.SetInt("LuckyDrow", 10);
        }
        showLuckyDrow_Text = transform.Find("TruntableNumText").GetComponent<Text>();
        starLuckyTruntable_but = transform.Find("StarBagTruntableButton").GetComponent<Button>();
        ShowLuckyDrowNum();//显示幸运大转盘剩余次数
        luckyPointer = transform.Find("PrizeBGImage");
        starLuckyTruntable_but.onClick.AddListener(BeganToDraw);
    }
    /// <summary>
    /// 根据概率计算结果
    /// </summary>
    /// <returns></returns>
    public AwardConfig GetResult()
    {
        // Range(0,100) on ints yields 0–99. The cumulative weights are 10, 30 and 60, so a roll of
        // 45 picks the third entry and any roll above 60 returns null.
        int Probability = UnityEngine.Random.Range(0, 100);
        float total = 0;
        for (int i = 0; i < awardConfigs.Count; i++)
        {
            total += awardConfigs[i].probability;
            if (Probability <= total)
            {
                return awardConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 开始抽奖
    /// </summary>
    private void BeganToDraw()
    {
        if (getNum <= 0)
        {
            Tooltip.ShowTooltip("今日次数已用完");
            return;
        }

        // At these counts the spin runs only inside the rewarded-ad callback; the spin steps are
        // the same as in the else branch.
        if (getNum == 8|| getNum==5 || getNum == 2 )
        {
            if (!weatherCurrentRun)
            {
                StatisticsManager.Get.SetEventId(StatisticsConfig.EventId.LuckyDrawVideo);
                AdManager.Get.ShowRewardAd(delegate
                {
                    TaskManager.Get.RefreshTask(new TaskArgs()
                    {
                        sign = "turntable",
                        amount=1,
                    });

                luckyPointer.rotation = Quaternion.Euler(Vector3.zero);
                _prize = GetAward(getNum);
                PointerRotationIE(_prize);
                getNum--;
                PlayerPrefs.SetInt("LuckyDrow", getNum);
                weatherCurrentRun = true;//检测转盘状态
                }, false);

            }

        }
        else
        {
            if (!weatherCurrentRun)
            {                
                TaskManager.Get.RefreshTask(new TaskArgs()
                {
                    sign = "turntable",
                    amount = 1,
                });

                luckyPointer.rotation = Quaternion.Euler(Vector3.zero);
                // The prize is chosen from the count before it is decremented, so the first spin
                // (count 10) uses GetAward(10).
                _prize = GetAward(getNum);
                PointerRotationIE(_prize);
                getNum--;
                PlayerPrefs.SetInt("LuckyDrow", getNum);
                weatherCurrentRun = true;//检测转盘状态
            }
        }
    }

    private List<AwardConfig> newawardConfigs = new List<AwardConfig>{
        new AwardConfig(),
        new AwardConfig(),
        new AwardConfig(),
        new AwardConfig(),
    };
    public List<Text> newawardConfigs_text;
    /// <summary>
    /// 刷新奖励数值
    /// </summary>
    public void RefreshAward() {
        // The base is 10% of the gold formula for the player's level. Entry i gets base*4*2^i gold
        // at 90*i degrees; for example, a base of 50 gives 200, 400, 800 and 1600.
        // newawardConfigs_text needs at least four entries.
        awardBasics = GameManager.Ins.GoldFormula(GameManager.Ins.LevelNumValueFormula( GameDataManager.Get.GameDataModel.LevelGrade)) * 0.1f;
        for (int i = 0; i < newawardConfigs.Count; i++)
        {
            Debug.Log((90 * i));
                AwardConfig config = new AwardConfig()
                {
                    glod = (int)(awardBasics * 4 * Mathf.Pow(2, i)),
                    angle = (90 * i),
                };
                newawardConfigs[i] = config;
                newawardConfigs_text[i].text =string.Format("金币+{0}",config.glod);
        }
    }

    private float awardBasics;

    void OnEnable()
    {
        ShowLuckyDrowNum();//显示幸运大转盘剩余次数
    }
    AwardConfig _prize;
    /// <summary>
    /// 获取奖品
    /// </summary>
    private AwardConfig GetAward(int index)
    {
        // Maps the remaining count to a prize. Counts 1, 4 and 10 give newawardConfigs[1]; counts
        // 3, 6, 7 and 9 give newawardConfigs[0]; counts 8, 2 and 5 give fixed red-packet prizes.
        // Any other count uses the weighted GetResult.
        switch (index)
        {
            case 8:
                return new AwardConfig() { hb =100, angle = 135 };

            case 1:
            case 4:
            case 10:
                return newawardConfigs[1];

            case 2:
                return new AwardConfig() { hb = 70, angle = 225 };

            case 5:
                return new AwardConfig() { hb = 80, angle = 315 };
            case 3:
            case 6:
            case 7:
            case 9:
                return newawardConfigs[0];
            default:
                return GetResult();
        }
    }

    /// <summary>
    /// 指针的旋转动画
    /// </summary>
    private void PointerRotationIE(AwardConfig _prize)
    {
        // Spins four full turns plus the prize angle over 3 seconds; for example, angle 135 ends
        // at 1575 degrees. FastBeyond360 keeps the full turns instead of taking the shortest path.
        // The rotation was reset to zero beforehand, so the target lands on the prize angle.
        luckyPointer.DORotate(new Vector3(0, 0, 1440 + _prize.angle), 3, RotateMode.FastBeyond360)
            .OnComplete(() =>
        {
            // Cleared before the award panel opens, so a new spin or Close is allowed once the
            // result is shown.
            weatherCurrentRun = false;
                UIManager.Get.OpenUI<AwardPanel>(new AwardPanelData()
                { hbMoney = _prize.hb, Gold = _prize.glod ,getEnmu= GetEnmu.Direct}, UILevel.Default);
                Debug.Log(_prize.hb + "红包---------金币" + _prize.glod);

                ShowLuckyDrowNum();//显示幸运大转盘剩余次数
        });
    }

    /// <summary>
    /// 显示幸运大转盘剩余次数
    /// </summary>
    private void ShowLuckyDrowNum()
    {
        showLuckyDrow_Text.text = "剩余次数:"+ getNum;
        // The ad-gated counts show sprites[1] and the tooltip, matching the counts that
        // BeganToDraw routes through an ad. sprites needs at least two entries.
        switch (getNum)
        {
            case 8:
            case 5:
            case 2:
                starLuckyTruntable_but.GetComponent<Image>().sprite = sprites[1];
                tootip.gameObject.SetActive(true);
                break;
            default:
                starLuckyTruntable_but.GetComponent<Image>().sprite = sprites[0];
                tootip.gameObject.SetActive(false);
                break;
        }
        // With no spins left, the home panel's hongdian1 indicator is hidden.
        if (getNum <= 0)
        {
          UIManager.Get.GetPanel<HomeMainPlane>().hongdian1.SetActive(false);
        }
    }

    public void Close() {
        if (!weatherCurrentRun)
        {
            UIManager.Get.HideUI<LuckTurntableCanvas>();
        }
        else {
            Tooltip.ShowTooltip("请等待结算完毕。");
        }
    }
}
