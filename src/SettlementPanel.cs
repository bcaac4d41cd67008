/*
 * Builds the end-of-level result screen: it takes a SettlementPanelData, picks a win or loss
 * layout and wires the two buttons to reward, ad and navigation calls. Init must run before Open,
 * because Open restores the button and text positions Init cached. On a loss only a restart button
 * is shown. On a win it pays either red-packet coins, with a video-ad multiplier, or gold, tripled
 * by a video ad. The gold path can reopen this same panel with red-packet data.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettlementPanel : BaseUI
{
    /// <summary>
    /// Index 0 is used for a win header and index 1 for a loss.
    /// </summary>
    public Sprite[] winloseSprite;
    /// <summary>
    /// Index 0 is used on the gold path and index 1 on the red-packet path.
    /// </summary>
    public Sprite[] awardTotipSprite;
    /// <summary>
    /// Indexed through getIndex on the red-packet path; the gold path always uses index 1.
    /// </summary>
    public Sprite[] AwardMultiplicitySprite;
    public Sprite restart;
    public Button three;
    public Button next;

    public Slider tootip_slider;//奖励进度条
    public Image headimage;
    public Image awardImage;
    public Text rewardNum_text;
    public Text tootipt_text;
    public Text AwardMultiplicity_text;
    public Text tishiqian_text;

    /// <summary>
    /// Layout positions cached in Init so Open can undo the loss layout's shift when the panel is
    /// reused.
    /// </summary>
    Vector3 point;
    Vector3 threepoint;
    public override string UIPrefabName => "SettlementPanel";

    public override string UIDescribe => "结算页面";

    public override void Init()
    {
        base.Init();
        // Replaces any inspector value with the three button's child Text, which shows the
        // remaining daily count.
        AwardMultiplicity_text = three.GetComponentInChildren<Text>();
        point = rewardNum_text.transform.localPosition;
        threepoint = three.transform.localPosition;
    }

    //index用于控制显示的图片
    public int getIndex(int index)
    {
        switch (index)
        {
            case 10:
                return 4;
            case 8:
                return 3;
            case 6:
                return 2;
            case 3:
                return 1;
            default:
                return 0;
        }
    }

    public override void Open(BaseUIData data)
    {
        base.Open(data);
        var mdata = data as SettlementPanelData;
        UnityDoDesSingle<AdManager>.Get.ShowFeedAd();

        //每次打开移除按钮监听
        three.onClick.RemoveAllListeners();
        next.onClick.RemoveAllListeners();

        //打开时隐藏普通按钮
        next.gameObject.SetActive(false);
        var isopenHb = false;
        // On a win one is subtracted from LevelGrade before counting progress; on a loss the grade
        // is used as is.
        int hbtget = (mdata.Iswin ? UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade - 1 : UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
        // Levels left in the current block of five. Example: hbtget 7 gives 7 % 5 = 2, so 3
        // remain; hbtget 10 gives 0, so hbtget2 is 5 and this level completes the block.
        int hbtget2 = 5 - (hbtget) % 5;
        if (hbtget2 != 5)
        {
            tootipt_text.text = $"还差{hbtget2}关可领取红包";
        }
        else
        {
            tootipt_text.text = $"通过本关可领取红包";
            // Opens OpenHbPanel after either reward button on the red-packet path is pressed.
            isopenHb = true;
        }
        rewardNum_text.gameObject.SetActive(true);
        // Resets the position first, because the loss branch moves the button up and the panel may
        // be reused.
        three.transform.localPosition = threepoint;
        if (mdata.Iswin)
        {
            StartCoroutine(Tool.DelayedOpenGo(next.gameObject, 2f));
            headimage.sprite = winloseSprite[0];
            tootip_slider.gameObject.SetActive(true);
            // Progress out of five. Example: hbtget2 3 gives 2; hbtget2 5 gives 0, which is shown
            // as a full bar of 5.
            tootip_slider.value = 5 - hbtget2 == 0 ? 5 : 5 - hbtget2;
        }
        else
        {
            three.transform.localPosition = threepoint + new Vector3(0, 150);
            headimage.sprite = winloseSprite[1];
            rewardNum_text.gameObject.SetActive(false);
            three.GetComponent<Image>().sprite = restart;
            tishiqian_text.gameObject.SetActive(false);
            tootip_slider.gameObject.SetActive(false);
            tootipt_text.gameObject.SetActive(false);
            AwardMultiplicity_text.enabled = false;
            three.onClick.AddListener(() =>
            {
                GameManager.Ins.GoMain(false);
                //关闭横幅广告
                UnityDoDesSingle<AdManager>.Get.DisFeedAd();
            });
            // Returning here keeps a loss from reaching either reward branch, so mdata.Iswin is
            // true in all code below.
            return;
        }


        // Red packets are paid only when this result carries a nonzero amount and the feature is
        // enabled; otherwise gold is paid.
        if (mdata.hbMoney!=0&&UnityDoDesSingle<GameDataManager>.Get.IsOpenHB)
        {
            tishiqian_text.gameObject.SetActive(true);
            tishiqian_text.text = $"当前余额：{UnityDoDesSingle<GameDataManager>.Get.HbMoney}红包币≈{Tool.ConvertRMB(UnityDoDesSingle<GameDataManager>.Get.HbMoney)}元";
            next.GetComponent<Text>().text = "直接领取";
            tootipt_text.gameObject.SetActive(true);
            awardImage.sprite = awardTotipSprite[1];
            awardImage.SetNativeSize();
            int residue;
            // Returns the video multiplier and writes the remaining daily video count into
            // residue.
            int index = UnityDoDesSingle<GameDataManager>.Get.GetAwardMultiplicity(out residue, false);
            Debug.Log("几倍"+index);
            AwardMultiplicity_text.enabled = true;
            three.GetComponent<Image>().sprite = AwardMultiplicitySprite[getIndex(index)];

            // The remaining-count label is shown only for multipliers above 2.
            AwardMultiplicity_text.gameObject.SetActive(index>2);

            AwardMultiplicity_text.text = $"今日剩余{residue}次";
            three.onClick.AddListener(() =>
            {
                // residue was captured when the panel opened, so this check does not see views
                // used after that.
                if (residue > 0)
                {
                    UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.PassHBCoinVideo);
                    UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                    {
                        GameManager.Ins.GoMain(true);
                        // Pays the base amount times the multiplier. For example, hbMoney 20 with
                        // index 3 gives 60.
                        UnityDoDesSingle<GameDataManager>.Get.AddHb(mdata.hbMoney* index );
                        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
                        if (isopenHb) UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>();
                    }, true);
                }
                else
                {
                    Tooltip.ShowTooltip("今日视频观看次数已用完！！！");
                }
             
            });
            next.onClick.AddListener(() =>
            {
                GameManager.Ins.GoMain(true);
                UnityDoDesSingle<GameDataManager>.Get.AddHb(mdata.hbMoney);
                UnityDoDesSingle<AdManager>.Get.DisFeedAd();
                if (isopenHb) UnityDoDesSingle<UIManager>.Get.OpenUI<OpenHbPanel>();
            });
            Debug.Log(mdata.hbMoney.ToString());
            rewardNum_text.text = mdata.hbMoney.ToString();
            rewardNum_text.transform.localPosition = point;
        }
        else
        {
            tishiqian_text.gameObject.SetActive(false);
            next.GetComponent<Text>().text = "普通领取";
            tootip_slider.gameObject.SetActive(false);
            tootipt_text.gameObject.SetActive(false);
            awardImage.sprite = awardTotipSprite[0];
            awardImage.SetNativeSize();
            three.GetComponent<Image>().sprite = AwardMultiplicitySprite[1];
            AwardMultiplicity_text.enabled = false;
            three.onClick.AddListener(() =>
            {
                Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade.ToString());
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(mdata.Iswin ? StatisticsConfig.EventId.WinThreeTimesGold : StatisticsConfig.EventId.FailThreeTimesGold);
                //看视频三倍奖励
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => {
                    // Because Iswin is already true here, IsOpenHB alone decides between returning
                    // to the main screen and reopening this panel.
                    if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB || !mdata.Iswin)
                    {
                        GameManager.Ins.GoMain(false);
                        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
                    }
                    else if(mdata.Iswin)
                    {
                        // Reopening runs Open again with freshly drawn red-packet money. If that
                        // amount is nonzero and the feature is on, the red-packet branch is shown.
                        UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData()
                        {
                            Iswin = mdata.Iswin,
                            hbMoney = GameManager.Ins.DiamondAwardRange()
                        });
                    }
                   
                    // Gold is added after the navigation call in both branches, and is three times
                    // the base reward.
                    UnityDoDesSingle<GameDataManager>.Get.AddGlod(mdata.rewarnum*3);
                },false);

            });
            next.onClick.AddListener(() => {
                if (!UnityDoDesSingle<GameDataManager>.Get.IsOpenHB || !mdata.Iswin)
                {
                    GameManager.Ins.GoMain(false);
                    UnityDoDesSingle<AdManager>.Get.DisFeedAd();
                }
                else if (mdata.Iswin)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<SettlementPanel>(new SettlementPanelData()
                    {
                        Iswin = mdata.Iswin,
                        hbMoney = GameManager.Ins.DiamondAwardRange()
                    });
                }
              
                // Same flow as the ad button above, but pays the base gold with no multiplier.
                UnityDoDesSingle<GameDataManager>.Get.AddGlod(mdata.rewarnum);
            });
            awardImage.SetNativeSize();
            rewardNum_text.text = mdata.rewarnum.ToString();
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
