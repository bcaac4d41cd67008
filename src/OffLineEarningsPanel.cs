/*
 * Shows the offline gold amount passed in through OffLineEarningsData and offers two ways to claim
 * it. The plain button adds the amount and closes the panel. The other button records a statistics
 * event and plays a reward ad, and it adds three times the amount only in the ad's completion
 * callback. Open attaches both click listeners and Hide removes them.
 */
using UnityEngine;
using UnityEngine.UI;
public class OffLineEarningsPanel : BaseUI
{
    public Button threeGet;
    public Button get;
    public Text goldText;
    public override string UIPrefabName { get => "";  }
    public override string UIDescribe { get => ""; }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        OffLineEarningsData uidata = data as OffLineEarningsData;
        goldText.text = uidata.gold.ToString();
        // Listeners are added on every Open, so Hide must run between opens. Otherwise a click
        // would pay out once per stacked listener.
        threeGet.onClick.AddListener(()=> 
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.OfflineGoldVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
            {
                // With gold 500 this adds 1500, but only after the ad callback fires.
                UnityDoDesSingle<GameDataManager>.Get.AddGlod(uidata.gold*3);
                UnityDoDesSingle<UIManager>.Get.HideUI<OffLineEarningsPanel>();
            }, false);
        });
        get.onClick.AddListener(() =>
        {
            UnityDoDesSingle<GameDataManager>.Get.AddGlod(uidata.gold);
            UnityDoDesSingle<UIManager>.Get.HideUI<OffLineEarningsPanel>();
        });
    }
    public override void Hide()
    {
        base.Hide();
        // Clears the listeners added in Open so the next Open starts from none.
        threeGet.onClick.RemoveAllListeners();
        get.onClick.RemoveAllListeners();
    }
}
