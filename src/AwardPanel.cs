/*
 * Shows a pending reward of red-packet money and gold. The get button grants it either at once or
 * after a rewarded ad, then runs the caller's follow-up and hides the panel. Open must run before
 * Get, since Get reads the data stored there.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励领取页面：显示红包币和金币。Direct 点领取直接发放；Common 先执行 AdCommonFront，
/// 看完激励视频后发放。发放后执行 GetAction 并关闭页面。
/// </summary>
public class AwardPanel : BaseUI
{
    public override string UIPrefabName => "AwardPanel";

    public override string UIDescribe => "奖励领取页面";

    public Text hbMoney_text;
    public Text gold_text;
    public Button get;
    public Button close;

    AwardPanelData award;

    public override void Init()
    {
        base.Init();
        get.onClick.AddListener(Get);
        close.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        // The data must be an AwardPanelData; any other type leaves award null and the next line
        // throws.
        award = data as AwardPanelData;
        hbMoney_text.text = award.hbMoney.ToString();
        hbMoney_text.gameObject.SetActive(award.hbMoney > 0);
        gold_text.text = award.Gold.ToString();
        gold_text.gameObject.SetActive(award.Gold > 0);
    }

    void Get()
    {
        // Copied to a local so the ad callback grants this reward even if Open replaces award
        // before the ad ends.
        AwardPanelData a = award;
        if (a.getEnmu == GetEnmu.Direct)
        {
            Grant(a);
            return;
        }
        a.AdCommonFront?.Invoke();
        UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => Grant(a), false);
    }

    /// <summary>
    /// 发放奖励，执行 GetAction，关闭页面
    /// </summary>
    void Grant(AwardPanelData a)
    {
        UnityDoDesSingle<GameDataManager>.Get.AddHb(a.hbMoney);
        UnityDoDesSingle<GameDataManager>.Get.AddGlod(a.Gold);
        a.GetAction?.Invoke();
        UnityDoDesSingle<UIManager>.Get.HideUI<AwardPanel>();
    }
}
