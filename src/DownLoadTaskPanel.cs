/*
 * Panel for the app-download task. Its buttons pass start and claim requests to the
 * DownLoadTaskTool singleton and hide the panel through UIManager. A refreshView subscription and
 * Open keep the claim button's interactable state in line with the tool's completion flag, and the
 * panel shows today's count against a fixed 5.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 应用下载任务页面：开始任务、完成后领取、显示今日完成次数。
/// </summary>
public class DownLoadTaskPanel : BaseUI
{
    public override string UIPrefabName => "DownLoadTaskPanel";

    public override string UIDescribe => "应用下载任务页面";

    public Button start;
    public Button get;
    public Button back;
    public Text ciShu_text;

    public override void Init()
    {
        base.Init();
        start.onClick.AddListener(() =>
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.StartTask();
        });
        get.onClick.AddListener(() =>
        {
            UnityDoDesSingle<DownLoadTaskTool>.Get.GetAward();
        });
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<DownLoadTaskPanel>();
        });
        // 任务完成状态变化时领取按钮跟着变
        UnityDoDesSingle<DownLoadTaskTool>.Get.refreshView += (bool b) =>
        {
            get.interactable = b;
        };
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        // refreshView only updates the button when the tool raises it, so IsAccomplish is read
        // here to set the right state each time the panel is shown.
        get.interactable = UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish;
        refreshCiShuView();
    }

    /// <summary>
    /// 今日完成次数（每日 5 次）
    /// </summary>
    public void refreshCiShuView()
    {
        // The limit of 5 is written into the text here, and the count is read from GameDataModel
        // on every Open; for example, a count of 2 shows 今日次数：2/5.
        ciShu_text.text = $"今日次数：{UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum}/5";
    }
}
