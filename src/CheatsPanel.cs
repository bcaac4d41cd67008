/*
 * Offers a button that sends the player to a system settings screen. When CheatsPanelData says the
 * permission is already on, the panel shows a tip in place of that button. The visit is recorded
 * in saved game data before the panel leaves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 秘籍页面：引导玩家去权限设置页，回到游戏后由 GameManager.MijiFun 发放奖励。
/// </summary>
public class CheatsPanel : BaseUI
{
    public override string UIPrefabName => "CheatsPanel";

    public override string UIDescribe => "秘籍页面 去设置开启权限领奖励";

    public Button goSetting;
    public Button close;
    /// <summary>
    /// 已开启权限时显示的提示
    /// </summary>
    public GameObject haveTip;

    public override void Init()
    {
        base.Init();
        goSetting.onClick.AddListener(() =>
        {
            // 记下去设置，回到前台时 MijiFun 判断并发奖
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsGoSetting = true;
            // Saved before the settings screen opens, so the flag outlives the app losing focus or
            // being closed while the player is away.
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            GameManager.Ins.OpenInstallMenu();
            UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
        });
        close.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<CheatsPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        bool have = (data as CheatsPanelData).IHave;
        haveTip.SetActive(have);
        goSetting.gameObject.SetActive(!have);
    }
}
