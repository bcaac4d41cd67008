/*
 * Drives a withdrawal screen. Open shows the balance, selects the first tier, marks the available
 * tiers and places the extract and play buttons, putting extract under the shou hint when isOne is
 * passed. Pressing extract starts WXTool.LogIn if no token is stored; otherwise it calls Withdraw.
 * Withdraw checks the chosen tier against the balance, today's count and the ad-view requirement,
 * then requests WXPay and, in its callback, deducts and saves. When the ad requirement fails, the
 * payLose popup shows the views needed and offers a reward ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DoDo.Tools.Singleton;
using LitJson;
using System.Collections.Generic;
using System;

public class WithdrawPanel : BaseUI
{
    List<WithdrawWayConfig> withdrawWayConfigs;
    /// <summary>
    /// Becomes true once today's withdrawal count reaches GameManager.EverydayWithdrawMaxNum;
    /// Withdraw refuses to pay while it is true.
    /// </summary>
    private bool isWithdrawWay { get => GameDataManager.Get.GameDataModel.DayWithdrawNum >= GameManager.EverydayWithdrawMaxNum; }
    private WithdrawWayConfig wayConfig;
    Toggle[] toggles;
    public GameObject shou;
    public GameObject payLose;
    public GameObject newPayLose;
    public GameObject tooltipMax;
    /// <summary>
    /// Copied from WithdrawPanelData.isOne in Open and passed to Withdraw when extract is pressed.
    /// </summary>
    private bool isone=false;
    public Hint hint;
    public Text Hb_text;
    public Text Ticket_text;
    public Text butTicket_text;

    public Button extract;
    public Button play;
    public Button back;

    /// <summary>
    /// Both parents are captured in Init before any click can move the buttons, and every later
    /// reparent compares against them.
    /// </summary>
    private Transform extractParant;
    private Transform playParant;
    /// <summary>
    /// Gates the play button. Init clears it for a new user at LevelGrade 6, so play does nothing
    /// until extract has been pressed.
    /// </summary>
    bool isOneClick;
    /// <summary>
    /// Set when payLose is shown or a reward ad finishes. NewRefreshAdNumView writes the popup
    /// counts only while it is true and then clears it.
    /// </summary>
    bool isRefresh;

    /// <summary>
    /// Finds every Toggle under the panel on first use and caches them. RefreshResidueView and Open
    /// index into this array, so at least six toggles must exist.
    /// </summary>
    private Toggle[] Toggles
    {
        get
        {
            if (toggles == null)
            {
                toggles = GetComponentsInChildren<Toggle>();
            }
            return toggles;
        }
    }
    private float HBMoney
    {
        get
        {
            // Scales HbMoney by 0.0001 and truncates to two decimals. For example, 123456 becomes
            // 12.3456, times 100 gives 1234.56, floor gives 1234, and dividing by 100 gives 12.34.
            return float.Parse((Mathf.Floor((float)(GameDataManager.Get.HbMoney * 0.0001) * 100) / 100 * 1000 / 1000).ToString());
        }
    }
    /// <summary>
    /// Builds six fixed tiers, which Open and Refresh draw from. Withdraw compares HbMoney against
    /// canWithdrawWayMoney * 100, so the 30 tier needs HbMoney of at least 3000.
    /// </summary>
    public WithdrawPanel()
    {
        withdrawWayConfigs = new List<WithdrawWayConfig>
        {
            new WithdrawWayConfig {id=1,canWithdrawWayMoney=30, },
            new WithdrawWayConfig {id=2,canWithdrawWayMoney=50,  },
            new WithdrawWayConfig {id=3, canWithdrawWayMoney = 100,},
            new WithdrawWayConfig {id=4,canWithdrawWayMoney=200, },
            new WithdrawWayConfig {id=5,canWithdrawWayMoney=500, },
            new WithdrawWayConfig {id=6,canWithdrawWayMoney=1000, }
        };

        isOneClick = true;
    }
    public override void Init()
    {
        base.Init();
        isOneClick = true;
        // A new user at LevelGrade 6 must press extract before play responds.
        if (!GameDataManager.Get.GameDataModel.IsOldUser&&GameDataManager.Get.GameDataModel.LevelGrade==6 )
        {
            isOneClick = false;
        }
        play.onClick.AddListener(() =>
        {
            
            if (isOneClick)
            {
                GoOnPlay();
            }
        });
        extract.onClick.AddListener(() =>
        {
            if (extract.transform.parent != extractParant)
            {
                extract.transform.SetParent(extractParant);
                // After reparenting, SetSiblingIndex(childCount - 7) puts the button seven slots
                // from the end; with 10 children it lands at index 3.
                extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
            }
            if (play.transform.parent != playParant)
            {
                play.transform.SetParent(playParant);
                play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
            }
            shou.SetActive(false);



            if (extract.transform.parent != extractParant)
            {
                extract.transform.SetParent(extractParant);
                extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
            }
            shou.SetActive(false);
            // With no token, the login starts and Withdraw is not called here; SetCodeText calls
            // Withdraw(true) once sign-in completes.
            if (GameDataManager.Get.GameDataModel.Token == "")
            {
                Debug.Log("登入微信");
                GameManager.IsOpenSing = true;
                WXTool.LogIn("GameManager", "GetCode");
            }
            else
            {
                Withdraw(isone);
            }
            // Play is re-enabled after any extract press, whatever the withdrawal outcome.
            isOneClick = true;
        });
        extractParant = extract.transform.parent;
        playParant = play.transform.parent;
        back.onClick.AddListener(() =>
        {
            UIManager.Get.HideUI<WithdrawPanel>();
            UIManager.Get.OpenUI<HomeMainPlane>();
        });

        // One of the RefreshAdNumView overloads is subscribed to HttpTool's event of the same
        // name, so network updates can redraw the ad counts.
        HttpTool.Get.RefreshAdNumView += RefreshAdNumView;


        payLose.transform.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {

            payLose.SetActive(false);
        });
        payLose.transform.Find("bg/look").GetComponent<Button>().onClick.AddListener(() =>
        {
          

            //设置事件ID
            StatisticsManager.Get.SetEventId(StatisticsConfig.EventId.WithdrawVideo);

            // The reward callback only sets isRefresh; it does not rewrite the popup counts.
            AdManager.Get.ShowRewardAd(() =>
            {
                isRefresh = true;
            }, false);
        });
    }

   
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        AudioManager.Get.PauseBg();
        // The withdrawal status is fetched only when a token is stored.
        if(GameDataManager.Get.GameDataModel.Token!="")
        {
            HttpTool.Get.GetWxIsWithdrawal(true);
        }
        
        // Each open resets the selection to the first toggle and the first constructor tier,
        // dropping any earlier choice.
        Toggles[0].isOn = true;
        Toggles[0].GetComponentInChildren<Text>().color = Color.white;
        Hb_text.text = HBMoney.ToString();
        wayConfig = withdrawWayConfigs[0];
        tooltipMax.SetActive(GameDataManager.Get.IsDayWithdrawTicketMax());
        RefreshResidueView();
        if (data != null)
        {
            if (!(data as WithdrawPanelData).isOne)
            {
                shou.SetActive(false);
            }
            else
            {
                shou.SetActive(true);
            }
        }
        if (data != null)
        {

            // data must be a WithdrawPanelData here, or d is null and reading isOne throws. With
            // isOne set, extract becomes shou's first child; otherwise both buttons return to
            // their captured parents.
            WithdrawPanelData d = (data as WithdrawPanelData);
            isone = d.isOne;
            if (d.isOne)
            {
                shou.SetActive(true);
                extract.transform.SetParent(shou.transform);
                extract.transform.SetAsFirstSibling();
            }
            else
            {
                shou.SetActive(false);
                if (extract.transform.parent != extractParant)
                {

                    extract.transform.SetParent(extractParant);
                    extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
                }
                if (play.transform.parent != playParant)
                {
                    play.transform.SetParent(playParant);
                    play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
                }
            }
        }
        else
        {
            if (extract.transform.parent != extractParant)
            {

                extract.transform.SetParent(extractParant);
                extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
            }
            if (play.transform.parent != playParant)
            {
                play.transform.SetParent(playParant);
                play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
            }
            shou.SetActive(false);
        }
    }
    void RefreshResidueView()
    {
        // Shows each of the first six toggles' "Image (4)" child according to whether the matching
        // NewWithdrawWayConfigs tier reports IsCanWithdraw.
        for (int i = 0; i < 6; i++)
        {
            Toggles[i].transform.Find("Image (4)").gameObject.SetActive(WithdrawWay.NewWithdrawWayConfigs[i].IsCanWithdraw());
        }

    }
    void RefreshHBView()
    {
        Hb_text.text = HBMoney.ToString();
    }
    public void Refresh(int index)
    {
        wayConfig = withdrawWayConfigs[index];
    }
    Toggle uptoggle;
    /// <summary>
    /// Index -1 clears the selection, and index 0 is always accepted. A higher index needs HbMoney
    /// of at least canWithdrawWayMoney * 100. Indexes below 6 also need the previous tier's
    /// IsUnlockNext to pass. On refusal, the last accepted toggle is turned back on and false is
    /// returned; on success, the new toggle becomes uptoggle.
    /// </summary>
    public bool NewRefresh(int index,Toggle toggle)
    {
        if (index == -1)
        {
            wayConfig = null;
            butTicket_text.text = "";
            return false;
        }
        if (index > 0)
        {
            
            if (GameDataManager.Get.HbMoney >= WithdrawWay.NewWithdrawWayConfigs[index].canWithdrawWayMoney * 100)
            {
                if (index >= 6)
                {
                    wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
                    butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
                    uptoggle = toggle;
                    return true;
                }
                else
                {
                    int canTWay;
                    if (WithdrawWay.NewWithdrawWayConfigs[index - 1].IsUnlockNext(out canTWay))
                    {
                        wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
                        butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
                        uptoggle = toggle;

                        return true;
                    }
                    else
                    {
                        // If the previous tier's canWithdrawWayMoney is 3000, the amount shown is
                        // 30, alongside the canTWay count that IsUnlockNext reports.
                        Tooltip.ShowTooltip(string.Format("提现{0}次{1}元后可解锁本金额", canTWay, WithdrawWay.NewWithdrawWayConfigs[index - 1].canWithdrawWayMoney * 0.01f));
                        butTicket_text.text = "";
                        // uptoggle stays null until a selection has been accepted, so nothing is
                        // reverted before that.
                        if (uptoggle)
                        {
                            uptoggle.isOn = true;
                        }
                        return false;
                    }

                }
               
            }
            else
            {
                Tooltip.ShowTooltip("余额不足");
                if (uptoggle)
                {
                    uptoggle.isOn = true;
                }
                return false;
            }
        }
        wayConfig = WithdrawWay.NewWithdrawWayConfigs[index];
        butTicket_text.text = wayConfig.GetTargetNeedTicket().ToString();
        uptoggle = toggle;

        return true;
    }
    /// <summary>
    /// Checks run in this order: a tier is selected and the balance covers it, today's limit is not
    /// reached, and the ad requirement holds. Each failure shows its own tooltip or the payLose
    /// popup.
    /// </summary>
    void Withdraw(bool isone = false)
    {
        if (wayConfig != null && GameDataManager.Get.HbMoney >= wayConfig.canWithdrawWayMoney * 100)
        {
            if (wayConfig != null && !isWithdrawWay)
            {
                Debug.Log($"是不是第一次{isone}  . 是不是老用户啊{GameDataManager.Get.GameDataModel.IsOldUser}   .  今天体现过没{isWithdrawWay}");
                if (IsCanWithdraw())
                {
                    // Tiers of 500 or more stop here with a tooltip and no payment request.
                    if (wayConfig.canWithdrawWayMoney >= 500)
                    {
                        Tooltip.ShowTooltip("当前系统繁忙");
                    }
                    else
                    {
                        // After a confirmed payout the balance is deducted and AdSunNum is reset
                        // to 0, so the next withdrawal needs new views. IsOldUser is also set,
                        // which ends the grade-6 exemption in IsCanWithdraw. Data is saved locally
                        // before the upload.
                        // The tier paid is the one chosen when extract was pressed.
                        WithdrawWayConfig payConfig = wayConfig;
                        HttpTool.Get.WXPay(wayConfig.canWithdrawWayMoney, () =>
                        {
                            GameDataManager.Get.HbMoney -= payConfig.canWithdrawWayMoney * 100;
                            RefreshHBView();
                            GameDataManager.Get.GameDataModel.IsPay = true;
                            GameDataManager.Get.GameDataModel.AdSunNum = 0;
                            GameDataManager.Get.GameDataModel.IsOldUser = true;
                            GameDataManager.Get.GameDataModel.WithdrawNum++;
                            JsonTool.Save(GameDataManager.Get.GameDataModel);
                            HttpTool.Get.UploadingGameData();
                            HttpTool.Get.GetWxIsWithdrawal();
                            JsonTool.Save(GameDataManager.Get.GameDataModel);
                            Tooltip.ShowTooltip("提现成功");
                            shou.SetActive(false);


                        });
                    }
                }
                else
                {
                    // Shows payLose with the tier's required and current ad-view counts.
                    payLose.SetActive(true);
                    isRefresh = true;
                    RefreshAdNumView();
                }
            }
            else
            {
                Tooltip.ShowTooltip("每日可提现1次，请明日再试！");
            }

        }

        else
        {
            Tooltip.ShowTooltip("当前余额不足！请继续游戏！");
        }

        // The buttons go back to their parents and shou is hidden in every outcome, before any pay
        // callback can run.
        if (extract.transform.parent != extractParant)
        {

            extract.transform.SetParent(extractParant);
            extract.transform.SetSiblingIndex(extract.transform.parent.childCount - 7);
        }
        if (play.transform.parent != playParant)
        {
            play.transform.SetParent(playParant);
            play.transform.SetSiblingIndex(play.transform.parent.childCount - 7);
        }
        shou.SetActive(false);
    }


    /// <summary>
    /// Selects by ticket count instead of ad views. Ids above 6 are refused. On success,
    /// payConfig.withdrawNum is incremented and the ticket cost and tier markers are redrawn.
    /// </summary>
    void Withdraw2()
    {
        if (wayConfig == null)
        {
            Tooltip.ShowTooltip("你还没有选择要提现的金额");
            return; 
        }
        if (GameDataManager.Get.HbMoney >= wayConfig.canWithdrawWayMoney*100)
        {
            int needT = wayConfig.GetTargetNeedTicket();

            if (GameDataManager.Get.GameDataModel.DayWithdrawNum < GameManager.EverydayWithdrawMaxNum)
            {
                if (wayConfig.IsCanWithdraw())
                {
                    if (GameDataManager.Get.GameDataModel.WithdrawTicket >= needT)
                    {
                      
                        if (wayConfig.id>6)
                        {
                            Tooltip.ShowTooltip("当前系统繁忙");
                            return; 
                        }
                        WithdrawWayConfig payConfig = wayConfig;
                        HttpTool.Get.WXPay(wayConfig.canWithdrawWayMoney,()=> {
                            GameDataManager.Get.HbMoney -= payConfig.canWithdrawWayMoney * 100;
                            RefreshHBView();
                            HttpTool.Get.GetWxIsWithdrawal();
                            HttpTool.Get.GetGameData((data) =>
                            {
                                JsonData jsonObj=JsonMapper.ToObject(data);
                            });
                            GameDataManager.Get.GameDataModel.IsOldUser = true;
                            JsonTool.Save(GameDataManager.Get.GameDataModel);

                                Tooltip.ShowTooltip("提现成功");
                                payConfig.withdrawNum += 1;
                           
                            butTicket_text.text = payConfig.GetTargetNeedTicket().ToString();
                            RefreshResidueView();
                        });
                    }
                    else
                    {
                        newPayLose.SetActive(true);
                        isRefresh = true;
                        NewRefreshAdNumView();
                    }
                }
                else
                {
                    Tooltip.ShowTooltip("您已提现该金额");
                }
            }
            else
            {
                Tooltip.ShowTooltip("每天提现上限3次，请次日再来");
            }
        }
        else
        {
            Tooltip.ShowTooltip("当前余额不足！请继续游戏！");
        }
    }

    /// <summary>
    /// When isRefresh is set, wayConfig must be non-null because its ticket cost is read.
    /// Ticket_text and tooltipMax are updated every time.
    /// </summary>
    void NewRefreshAdNumView(int num)
    {
       
        if (isRefresh)
        {
            newPayLose.transform.Find("bg/targetNum/Num").GetComponent<Text>().text = string.Format("{0}", wayConfig.GetTargetNeedTicket() );
            newPayLose.transform.Find("bg/currNum/cNum").GetComponent<Text>().text = string.Format("{0}", num);
        }
        isRefresh = false;
        Ticket_text.text = num.ToString();
        tooltipMax.SetActive(GameDataManager.Get.IsDayWithdrawTicketMax());
    }
    void NewRefreshAdNumView()
    {
        NewRefreshAdNumView(GameDataManager.Get.GameDataModel.WithdrawTicket);
        Ticket_text.text = GameDataManager.Get.GameDataModel.WithdrawTicket.ToString();
    }
    /// <summary>
    /// Evaluates the ad-count side first, so WithdrawAdNeedNum is indexed by the tier amount even
    /// for a new user at grade 6, who passes anyway.
    /// </summary>
    bool IsCanWithdraw()
    {
        return GameDataManager.Get.GameDataModel.AdSunNum >= GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney] ||
            ((GameDataManager.Get.GameDataModel.LevelGrade == 6&&!GameDataManager.Get.GameDataModel.IsOldUser ) );
    }
  
    void RefreshAdNumView(int num)
    {
        // A canWithdrawWayMoney of 30 is shown as 0.3, next to the views needed from
        // WithdrawAdNeedNum for that amount.
        payLose.transform.Find("bg/targetNum").GetComponent<Text>().text = string.Format("{0}元提现需要至少{1}次观看视频", (float)(wayConfig.canWithdrawWayMoney*0.01), GameManager.WithdrawAdNeedNum[wayConfig.canWithdrawWayMoney]);
        payLose.transform.Find("bg/currNum").GetComponent<Text>().text = string.Format("当前观看<color=red>{0}</color>次", num);
        isRefresh = false;
    }

    void RefreshAdNumView()
    {
        RefreshAdNumView(GameDataManager.Get.GameDataModel.AdSunNum);
    }

    private void GoOnPlay()
    {
        UIManager.Get.HideUI<WithdrawPanel>();
        UIManager.Get.GetPanel<MenuPanel>().OpenPlayPanel();
        UIManager.Get.OpenUI<HomeMainPlane>();
    }
    /// <summary>
    /// Reads the WithdrawWay stored as JSON under "WithdrawWay" plus the index. When the key is
    /// missing, it stores and returns a new default instance, so later reads find it.
    /// </summary>
    private WithdrawWay GetWithdraw(int index)
    {
        if (PlayerPrefs.HasKey(string.Format("WithdrawWay{0}", index)))
        {
            return JsonUtility.FromJson<WithdrawWay>(PlayerPrefs.GetString(string.Format("WithdrawWay{0}", index)));
        }
        else
        {
            WithdrawWay withdrawWay = new WithdrawWay();
            PlayerPrefs.SetString(string.Format("WithdrawWay{0}", index), JsonUtility.ToJson(withdrawWay));
            return withdrawWay;
        }
    }

    /// <summary>
    /// Null input is ignored, and the two cancel strings end sign-in with a tooltip. Any other
    /// string is sent to WXSion, whose callback refreshes the view and calls Withdraw(true).
    /// </summary>
    public void SetCodeText(string str)
    {

        if (str != null)
        {

            if (!str.Equals("拒绝了") && !str.Equals("取消了"))
            {
                HttpTool.Get.WXSion(str, ()=> {
                    RefreshResidueView();
                    Hb_text.text = HBMoney.ToString();
                    Withdraw(true);
                    GameManager.IsOpenSing = false;
                });
                // The guide advances right away, without waiting for the WXSion callback.
                if (GuideManager.Get.IBeStart)
                {
                    GuideManager.Get.NextGuideOver();
                }
            }
            else
            {
                GameManager.IsOpenSing = false;
                Tooltip.ShowTooltip("登入已取消");
            }

        }
    }


    /// <summary>
    /// Resumes the background music that Open paused.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        AudioManager.Get.PlayBg("背景");
    }
}
