/*
 * Runs a red-envelope reveal panel with two reward paths. The path depends on the player's level
 * grade and old-user flag. A player with LevelGrade at most 7 who is not an old user gets the
 * reward directly on tapping open, and the withdraw button leads to WithdrawPanel. Anyone else
 * must finish a reward ad first, sees an alternate withdraw sprite, and gets the next button after
 * a delay. The shared HbMoney total lives in GameDataManager, and Hide re-enables
 * GameManager.IsOpenFee and dismisses the feed ad.
 */
using UnityEngine;
using UnityEngine.UI;
public class OpenHbPanel : BaseUI
{
    public GameObject shou;
    public GameObject chaiHb;
    public GameObject shou2;
    public Button next;
    public Button open;
    public Button tixian;
    public Sprite sprite;
    public Text getnum;
    public Text sumnum;
    public override string UIPrefabName => "";

    public override string UIDescribe => "";

    /// <summary>
    /// Init wires the next and withdraw buttons once, unlike the open button, which Open rewires
    /// each time.
    /// </summary>
    public override void Init()
    {
        base.Init();
         next.onClick.AddListener(() => {
             UnityDoDesSingle<UIManager>.Get.HideUI<OpenHbPanel>();
        });
        tixian.onClick.AddListener(()=> {
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade <= 7 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
            {
                // Only the new-player branch opens WithdrawPanel with isOne set; every branch then
                // hides this panel.
                UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>(new WithdrawPanelData()
                {
                    isOne = true
                }, UILevel.Default);
            }
            UnityDoDesSingle<UIManager>.Get.HideUI<OpenHbPanel>();
        });
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        next.gameObject.SetActive(false);
        chaiHb.gameObject.SetActive(false);
        shou2.SetActive(false);
        // Later-stage or returning players: the hint is hidden and the withdraw sprite is swapped.
        // The next button is passed to Tool.DelayedOpenGo with a 2 second delay.
        if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade > 7 || UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
        {
            shou.SetActive(false);
            tixian.GetComponent<Image>().sprite = sprite;
            StartCoroutine(Tool.DelayedOpenGo(next.gameObject,2f)) ;
        }
        else
        {
            shou.SetActive(true);
        }
        // Removing first keeps exactly one open listener no matter how many times the panel is
        // opened.
        open.onClick.RemoveAllListeners();
        open.onClick.AddListener(()=> {
            int hbnum = 0;
            if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade <= 7 && !UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser)
            {
                hbnum = GameManager.HBMoneyAward;
                // If the total has already reached OneHBAward, the regular HBMoneyAward is added.
                // Otherwise the total is topped up to exactly OneHBAward. For example, HbMoney
                // 3000 with OneHBAward 5000 gives hbnum 2000 and a total of 5000.
                if (UnityDoDesSingle<GameDataManager>.Get.HbMoney >=GameManager.OneHBAward)
                {
                    UnityDoDesSingle<GameDataManager>.Get.HbMoney += hbnum;
                }
                else
                {
                    hbnum = GameManager.OneHBAward-UnityDoDesSingle<GameDataManager>.Get.HbMoney;
                    UnityDoDesSingle<GameDataManager>.Get.HbMoney = GameManager.OneHBAward;
                }
                chaiHb.SetActive(true);
                shou2.SetActive(true);
                getnum.text = hbnum.ToString();
                // The total is stored in units of 0.0001, so 5000 displays as "0.50".
                sumnum.text = "累计红包：" + ((float)(UnityDoDesSingle<GameDataManager>.Get.HbMoney * 0.0001)).ToString("0.00");
                UnityDoDesSingle<AdManager>.Get.ShowFeedAd();
            }
            else
            {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.HBVideo);
                // HbMoney grows only in the ad completion callback, so a skipped or failed ad
                // grants nothing.
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
                {
                    hbnum = GameManager.HBMoneyAward;
                    UnityDoDesSingle<GameDataManager>.Get.HbMoney += hbnum;
                    chaiHb.gameObject.SetActive(true);
                    getnum.text = hbnum.ToString();
                    sumnum.text = "累计红包：" + ((float)(UnityDoDesSingle<GameDataManager>.Get.HbMoney * 0.0001)).ToString("0.00");
                    UnityDoDesSingle<AdManager>.Get.ShowFeedAd();
                }, false);
            }
        });
    }
    public override void Hide()
    {
        base.Hide();
        GameManager.IsOpenFee = true;
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
}
