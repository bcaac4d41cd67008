/*
 * Drives an in-app update screen. Open shows the target version and download link and resets the
 * progress bar to full. Tapping the bar downloads the APK through DownLoadTool, mirroring progress
 * in the bar's fill. On completion it asks an Android Java helper class to install the downloaded
 * file. The link button instead opens the same URL in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdatePanel : BaseUI
{
    public Image jindu;
    public Text Text;
    public Text url;
    public Text version;
    public Text tooltip;
    private string apkurl;
    public override string UIPrefabName => "";

    public override string UIDescribe => "";

    public override void Init()
    {
        base.Init();
        jindu.GetComponent<Button>().onClick.AddListener(()=> {
            // The fill is reset to empty before downloading, since Open leaves it at 1 as the idle
            // button look.
            jindu.fillAmount = 0;
            tooltip.text = "<color=red>更新过程中请勿关闭游戏！</color>";
            Text.text = "更新中";
            UnityDoDesSingle<DownLoadTool>.Get.LoadFile(UnityDoDesSingle<GameDataManager>.Get.DownLoadApkUrl, UnityDoDesSingle<GameDataManager>.Get.DownLoadVersion, (path) =>
            {
                Text.text = "更新完成";
                AndroidJavaClass jc = new AndroidJavaClass("com.solrezo.install.Tool");
                // The static InstallAPK call receives the current Android activity and the local
                // file path from the download callback.
                jc.CallStatic("InstallAPK", YlbAdManager.GetActivity(), path);
            }, s =>
            {
                // The progress value s is written straight to fillAmount, which Unity clamps to
                // the 0 to 1 range.
                jindu.fillAmount = s;
            });
        });
        url.transform.GetComponent<Button>().onClick.AddListener(()=> {
            // The browser is opened only when a URL is set; an empty or null URL does nothing.
            if (!string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.DownLoadApkUrl))
            {
                Application.OpenURL(UnityDoDesSingle<GameDataManager>.Get.DownLoadApkUrl);
            }
        });
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        jindu.fillAmount = 1;
        Text.text = "更新";
        tooltip.text = "有新的版本需要更新，请点击按钮立即下载，<color=red>更新过程中请勿关闭游戏</color>";
        version.text ="V"+ UnityDoDesSingle<GameDataManager>.Get.DownLoadVersion;
        url.text = "如果长时间未下载，请点击：\n<color=#0068FF>"+ UnityDoDesSingle<GameDataManager>.Get.DownLoadApkUrl+"</color>";
    }
}
