/*
 * Drives the home screen: it wires each feature button, mirrors the gold and red-packet totals
 * through GameDataManager events, and slides widgets between a menu layout and a play layout with
 * DOTween. Init records each widget's resting position once. Open tweens widgets back to those
 * positions and allows starting only after the top menu's tween completes. StartGame pushes them
 * off by fixed offsets and hands control to PlayController. Most buttons check
 * GameManager.IsHaveWifi, which GoWorkPanle.UpdateGame sets, and show a tooltip instead when
 * offline.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HomeMainPlane : BaseUI
{
    public override string UIPrefabName => "MainPlane";

    public override string UIDescribe => "游戏主界面";


    public Text glod_text;
    public Text hbMoney_text;

    public Text levelGrade_text;
    public Text hbTootip_text;

    public RawImage icon;

    public Button start;
    public Button openMy;
    public Button signBut;
    public Button lotteryBut;

    public Button gowordBut;
    public Button Withdrawbut;

    public Button mijiBut;
    public Button downloadtaskbut;
    public Transform upmenu;
    public Transform powerSlider;
    public Transform head, onelineAward;

    /// <summary>
    /// Resting positions are captured in Init; Open returns widgets to them and StartGame offsets
    /// from them, so Init must run before either.
    /// </summary>
    UpgradeMenu upgradeMenu;
    Vector3 upPoint;
    Vector3 powerPoint;
    Vector3 headPoint;
    Vector3 signButPoint;
    Vector3 onelineAwardPoint;
    Vector3 lotteryButPoint;
    Vector3 gowordPoint;
    Vector3 mijiButPoint;
    Vector3 downloadtaskPoint;
    public GameObject hongdian1;
    public GameObject hongdian2;
    public GameObject hongdian3;
    public GameObject hongdian4;

    public override void Init()
    {
        base.Init();

        // UpgradeMenu is optional; Bind is skipped when no child component is found.
        upgradeMenu = GetComponentInChildren<UpgradeMenu>();
        upgradeMenu?.Bind();
        upPoint = upmenu.position;
        powerPoint = powerSlider.position;
        headPoint = head.position;
        signButPoint = signBut.transform.position;
        onelineAwardPoint = onelineAward.position;
        lotteryButPoint = lotteryBut.transform.position;
        gowordPoint = gowordBut.transform.position;
        mijiButPoint = mijiBut.transform.position;
        downloadtaskPoint = downloadtaskbut.transform.position;
        start.onClick.AddListener(() =>
        {
            StartGame();
        });
        signBut.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<SinginCanvas>();
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });
        lotteryBut.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });
        gowordBut.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<GoWorkPanle>();
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });

        // Hidden at startup when offline; GoWorkPanle's loop later shows or hides it every second.
        if (!GameManager.IsHaveWifi)
        {
            Withdrawbut.gameObject.SetActive(false);
        }
        Withdrawbut.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>(new WithdrawPanelData()
                {
                    isOne = UnityDoDesSingle<GuideManager>.Get.IBeStart
                });
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });
        openMy.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().OpenMyPanel();
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });
        mijiBut.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<CheatsPanel>(new CheatsPanelData() { IHave = GameManager.Ins.JudgeInstall() });
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");
            }
        });
        downloadtaskbut.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.OpenUI<DownLoadTaskPanel>();
        });

        // These handlers are added in Init and not removed in this class, so the texts follow
        // every total GameDataManager reports.
        UnityDoDesSingle<GameDataManager>.Get.GlodUpdateAction += (int n) =>
        {
            glod_text.text = n.ToString();
        };
        UnityDoDesSingle<GameDataManager>.Get.HbMoneyUpdateAction += (int n) =>
        {
            hbMoney_text.text = n.ToString();
        };
        RefreshLevelGrade_text();
        // The avatar request is made only when online; the refreshWxData handler below can replace
        // the texture later either way.
        if (GameManager.IsHaveWifi)
            UnityDoDesSingle<HttpTool>.Get.WXGetIcon(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl, (Texture t) =>
            {
                UnityDoDesSingle<GameDataManager>.Get.WxIcon = t; icon.texture = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
            });


        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (s, t) => { icon.texture = t; };

        // Marker 1 shows while the stored LuckyDrow count is above zero; with nothing saved the
        // default 10 shows it.
        hongdian1.SetActive(PlayerPrefs.GetInt("LuckyDrow", 10) > 0);
        UnityDoDesSingle<GuideManager>.Get.FindGuideInfo();

        // Guide step 1 is started only on level 1.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade == 1)
        {
            UnityDoDesSingle<GuideManager>.Get.StartGuideOver(1);
        }

    }

    public void RefreshLevelGrade_text()
    {
        levelGrade_text.text = $"第{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade}关";
        // Levels left until the next red packet, which comes every fifth level: level 7 gives 5 -
        // 2 = 3, while level 10 gives 5 - 0 = 5 and selects the current-level message.
        int hbTootip = 5 - UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade % 5;
        if (hbTootip != 5)
        {
            hbTootip_text.text = $"还差{hbTootip}关可领取红包";
        }
        else
        {
            hbTootip_text.text = $"通过本关可领取红包";
        }


    }


    /// <summary>
    /// False until the top menu finishes sliding in, so start taps during the intro tween are
    /// ignored.
    /// </summary>
    bool isCanStartGame;
    public override void Open(BaseUIData data)
    {
        base.Open(data);
        isCanStartGame = false;

        // mijiBut shows only from level 7 onward and while JudgeInstall returns false.
        mijiBut.gameObject.SetActive(!GameManager.Ins.JudgeInstall()&&UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade>=7);
        start.transform.parent.gameObject.SetActive(true);
        // Guide step 4 advances only when this tween ends, the guide is running and the device is
        // online.
        upmenu.DOMove(upPoint, 0.6f).SetEase(Ease.OutCirc).OnComplete(()=>
        {
            if (UnityDoDesSingle<GuideManager>.Get.IBeStart&&UnityDoDesSingle<GuideManager>.Get.GetcurrGuideId()==4&& GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
            }
            isCanStartGame = true;
        });
        // Moves the power slider out of view above its resting point; StartGame slides it back to
        // powerPoint.
        powerSlider.DOMoveY(Screen.height + 400, 0.1f).SetEase(Ease.OutCirc);
        powerSlider.position = powerPoint + Vector3.up * 400;
        head.DOMove(headPoint, 0.3f);
        signBut.transform.DOMove(signButPoint, 0.3f);
        onelineAward.transform.DOMove(onelineAwardPoint, 0.3f);
        lotteryBut.transform.DOMove(lotteryButPoint, 0.3f);
        gowordBut.transform.DOMove(gowordPoint, 0.3f);
        mijiBut.transform.DOMove(mijiButPoint, 0.3f);
        downloadtaskbut.transform.DOMove(downloadtaskPoint, 0.3f);
        // The bottom menu opens on every home open and StartGame hides it again.
        UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>(null, UILevel.Middle);

        // Needs at least two withdrawals and LocationTool's permission; RefreshDownloadtaskbut
        // applies the same rule for callers outside Open.
        downloadtaskbut.gameObject.SetActive(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum >= 2 && UnityDoDesSingle<LocationTool>.Get.IsCanOpenDownLoadTask);
    }

    public void RefreshDownloadtaskbut()
    {
        downloadtaskbut.gameObject.SetActive(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum >= 2 && UnityDoDesSingle<LocationTool>.Get.IsCanOpenDownLoadTask);
    }

    public void StartGame()
    {
        if (!isCanStartGame)
        {
            return;
        }
        // Daily cap: starting is refused once PassLevelNum is greater than MaxPassLevelNum.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.PassLevelNum > UnityDoDesSingle<GameDataManager>.Get.MaxPassLevelNum)
        {
            Tooltip.ShowTooltip("已达到今日关卡上限！");
            return;
        }
        if(UnityDoDesSingle<GuideManager>.Get.IBeStart)
        {
            UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
        }
        // Statistics Init(5) runs only the first time, tracked by the static IsOneUp flag.
        if (!GameManager.IsOneUp)
        {
            UnityDoDesSingle<StatisticsManager>.Get.Init(5);
            GameManager.IsOneUp = true;
        }
        // Pushes widgets 300 to 400 units off their resting points; adding Vector3.left * 300
        // moves a button left and subtracting it moves one right, splitting them between the two
        // sides.
        head.DOMove(headPoint + Vector3.up * 400, 0.3f);
        upmenu.DOMoveY(-400, 0.3f).SetEase(Ease.OutCirc);
        powerSlider.DOMove(powerPoint, 0.4f).SetEase(Ease.OutCirc);
        UnityDoDesSingle<UIManager>.Get.HideUI<MenuPanel>();
        UnityDoDesSingle<StatisticsManager>.Get.StartLevel(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade);
        PlayController.Ins.IsRestPwoerNum = false;
        PlayController.Ins.OneStartGame();
        start.transform.parent.gameObject.SetActive(false);

        signBut.transform.DOMove(signButPoint + Vector3.left * 300, 0.3f);
        onelineAward.transform.DOMove(onelineAwardPoint - Vector3.left * 300, 0.3f);
        lotteryBut.transform.DOMove(lotteryButPoint + Vector3.left * 300, 0.3f);
        mijiBut.transform.DOMove(mijiButPoint + Vector3.left * 300, 0.3f);
        gowordBut.transform.DOMove(gowordPoint - Vector3.left * 300, 0.3f);
        downloadtaskbut.transform.DOMove(downloadtaskPoint - Vector3.left * 300, 0.3f);
    }
}
