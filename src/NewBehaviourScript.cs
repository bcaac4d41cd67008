/*
 * Initializes the KsAdManager singleton and loads a rewarded video on start. Each public method
 * forwards one call, either to UIManager (hide, open or clear HomeUI, or drop the last stacked UI)
 * or to the ad manager.
 */
using ProjectMarsh;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        UnityDoDesSingle<KsAdManager>.Get.Init();
        UnityDoDesSingle<KsAdManager>.Get.LoadRewardVideoAd();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hide()
    {
        UIManager.Get.HideUI<HomeUI>();
    }

    public void Pop()
    {
        UIManager.Get.HideStackLastUI();
    }

    public void open()
    {
        UIManager.Get.OpenUI<HomeUI>();
    }

    public void clear()
    {
        UIManager.Get.ClearUI<HomeUI>();
    }
    public void ShowReweard()
    {
        UnityDoDesSingle<KsAdManager>.Get.ShowReweadVideoAd();
    }

    public void LoadReweard()
    {
        UnityDoDesSingle<KsAdManager>.Get.LoadRewardVideoAd();
    }
}
