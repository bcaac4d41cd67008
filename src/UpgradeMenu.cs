/*
 * Connects three UpgradePlane views, for weapon, speed and offline earnings, to GameDataManager.
 * Each plane's Upgrad delegate is set to the matching upgrade method. Each plane's UpdateView and
 * RefreshState are subscribed to the matching events. The refresh calls at the end then push the
 * current values into the planes. Bind also hooks Toggle2 so that switching it on advances a
 * running guide.
 */
using UnityEngine.UI;
using UnityEngine;
public class UpgradeMenu : MonoBehaviour
{
    public Toggle Toggle2;
    public UpgradePlane ZhuankuaiPlane;
    public UpgradePlane SpeedPlane;
    public UpgradePlane LXSYPlane;
    public void Bind()
    {
        Toggle2.onValueChanged.AddListener((b) => {
            if (b&&UnityDoDesSingle<GuideManager>.Get.IBeStart)
            {
                Debug.Log("切换下一个引导");
                UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
            }
        });

        // View actions are reset to null before subscribing, so repeated Bind calls leave exactly
        // one view handler each. The RefreshState events are added without a reset.
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponViewAction = null;
        UnityDoDesSingle<GameDataManager>.Get.AddLevelSpeedViewAction = null;
        UnityDoDesSingle<GameDataManager>.Get.AddLevelOffLineEarningsViewAction = null;
        ZhuankuaiPlane.up_button.onClick.RemoveAllListeners();
        SpeedPlane.up_button.onClick.RemoveAllListeners();
        LXSYPlane.up_button.onClick.RemoveAllListeners();

        // Plain assignment replaces any handler already on Upgrad, including one
        // UpgradePlane.Start may have added. The reset handler from Start survives only if Start
        // runs after this.
        ZhuankuaiPlane.Upgrad = UnityDoDesSingle<GameDataManager>.Get.UpWeapon;

        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponViewAction += ZhuankuaiPlane.UpdateView;
        UnityDoDesSingle<GameDataManager>.Get.AddWeaponRefreshState += ZhuankuaiPlane.RefreshState;

        SpeedPlane.Upgrad = UnityDoDesSingle<GameDataManager>.Get.UpSpeed;

        UnityDoDesSingle<GameDataManager>.Get.AddLevelSpeedViewAction += SpeedPlane.UpdateView;
        UnityDoDesSingle<GameDataManager>.Get.AddLevelSpeedRefreshState += SpeedPlane.RefreshState;
 
        LXSYPlane.Upgrad = UnityDoDesSingle<GameDataManager>.Get.UpOffline;

        UnityDoDesSingle<GameDataManager>.Get.AddLevelOffLineEarningsViewAction += LXSYPlane.UpdateView;
        UnityDoDesSingle<GameDataManager>.Get.AddLevelOffLineEarningsRefreshState += LXSYPlane.RefreshState;

        // Runs after all subscriptions so each plane receives its initial view and state.
        UnityDoDesSingle<GameDataManager>.Get.RefreshAddLevelOffLineEarnings();
        UnityDoDesSingle<GameDataManager>.Get.RefreshAddSpeed();
        UnityDoDesSingle<GameDataManager>.Get.RefreshAddWeapon();
        UnityDoDesSingle<GameDataManager>.Get.AddWeapon(0);
    }
}
