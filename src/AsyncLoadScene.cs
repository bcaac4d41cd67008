/*
 * Starts the game from the loading scene: it loads "main" in the background behind a progress bar.
 * Depending on network reachability, it then either starts ads and a web data refresh or saves the
 * local data model as it is.
 */
using DG.Tweening;
using ProjectMarsh;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AsyncLoadScene : MonoBehaviour
{
    AsyncOperation async;
    public Slider progressValue;//进度条
    // Start is called before the first frame update
    void Start()
    {
        UnityDoDesSingle<LocationTool>.Get.GetCanOpenDownLoadTask();
        // 清空数据
        if (!PlayerPrefs.HasKey("IsOneOpen"))
        {
            // Runs only when the IsOneOpen key is absent, so every PlayerPrefs key is wiped once.
            // The flag written right after keeps later launches from wiping again.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("IsOneOpen", 1);
        }

        LoadScene();

        Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token);
        GameManager.IsHaveWifi = Application.internetReachability != NetworkReachability.NotReachable;
        if (GameManager.IsHaveWifi)
        {
            UnityDoDesSingle<AdManager>.Get.InitializeAllAd();
            UnityDoDesSingle<HttpTool>.Get.RefreshWebData(() => {
                UnityDoDesSingle<AdManager>.Get.LoadRewardAd();
            });
        }
        else
        {
            UnityDoDesSingle<GameDataManager>.Get.IsSameData = true;
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsPay = true;
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
        }
        
        UnityDoDesSingle<GameDataManager>.Get.HuoQuWebData();
        UnityDoDesSingle<DownLoadTaskTool>.Get.JudgeTask();
    }

    void LoadScene()
    {
        async = SceneManager.LoadSceneAsync("main");
        //阻止场景自动跳转
        async.allowSceneActivation = false;
        // Activation stays off until this 4-second tween to 1 completes, so the switch to main
        // waits for the bar even if loading finishes sooner.
        progressValue.DOValue(1, 4).OnComplete(() => {
            async.allowSceneActivation = true;
        });
    }
}
