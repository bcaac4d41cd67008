/*
 * Tracks a timed download task. StartTask records a 30-minute deadline and the count from
 * Tool.GetAppSumNum, saves them and shows an ad. JudgeTask later marks the task done if that count
 * has grown before the deadline. GetAward pays out and resets the task. Five completed tasks in
 * GameDataModel block further starts.
 */
using System;
using UnityEngine;

public class DownLoadTaskTool : UnityDoDesSingle<DownLoadTaskTool>
{

    DownLoadTaskModel downLoadTaskModel;
    /// <summary>
    /// Read from JsonTool on first access and cached; all later reads and Save use this one
    /// instance.
    /// </summary>
    DownLoadTaskModel DownLoadTaskModel
    {
        get
        {
            if (downLoadTaskModel == null)
            {
                downLoadTaskModel = JsonTool.Read<DownLoadTaskModel>();
            }
            return downLoadTaskModel;
        }
    }

    /// <summary>
    /// true：已经开始了该任务
    /// </summary>
    bool proceedTask = false;
    bool isAccomplish = false;

    /// <summary>
    /// Kept in PlayerPrefs, where -1 means unset; GetAward sends the KS event for 0 and the YLB
    /// event for any other value.
    /// </summary>
    public int StartTaskPlatform { get => PlayerPrefs.GetInt("StartTaskPlatform", -1); set => PlayerPrefs.SetInt("StartTaskPlatform", value); }

    /// <summary>
    /// 下载任务是否完成
    /// </summary>
    public bool IsAccomplish
    {
        get => isAccomplish;
        set
        {
            isAccomplish = value;
            // Every assignment, including true over true, goes to the panel through refreshView.
            refreshView?.Invoke(isAccomplish);
            Debug.Log("刷新下载任务页面按钮");
        }
    }

    /// <summary>
    ///  开始任务
    /// </summary>
    public void StartTask()
    {
        if (proceedTask == false)
        {
            if (GameDataManager.Get.GameDataModel.AccomplishDownLoadTaskNum >= 5)
            {
                Tooltip.ShowTooltip("今日次数达到上限，明日再试");
                return;
            }
            // The deadline is written as local-time text and read back with DateTime.Parse in
            // JudgeTask, so both sides use the current culture's format.
            DownLoadTaskModel.dueDataTime = DateTime.Now.AddMinutes(30).ToString();
            DownLoadTaskModel.AppNum = Tool.GetAppSumNum();
            Debug.Log("APP数量" + DownLoadTaskModel.AppNum);
            Save();
            Debug.Log(DownLoadTaskModel.dueDataTime);
            //开始任务
            AdManager.Get.ShowDownLoadTastReward();
        }
    }

    /// <summary>
    /// 进入游戏判断是否完成任务
    /// </summary>
    public void JudgeTask()
    {
        if (IsAccomplish)
        {
            // Reassigning true fires refreshView again, so a view opened later still gets the done
            // state.
            IsAccomplish = true;
            return;
        }
        if (string.IsNullOrEmpty(DownLoadTaskModel.dueDataTime) == false)
        {
            if (DateTime.Now < DateTime.Parse(DownLoadTaskModel.dueDataTime))
            {
                Debug.Log("判断下载任务是否完成时APP数量" + Tool.GetAppSumNum());
                // Done means the count rose since StartTask; AppNum 40 with a current count of 41
                // before the deadline sets IsAccomplish.
                if (DownLoadTaskModel.AppNum < Tool.GetAppSumNum())
                {
                    IsAccomplish = true;
                }
                else
                {
                    IsAccomplish = false;
                    Save();
                }
            }
            else
            {
                DownLoadTaskModel.dueDataTime = "";
                IsAccomplish = false;
                Save();
            }
        }
    }

    public void GetAward()
    {
        UIManager.Get.OpenUI<AwardPanel>(new AwardPanelData()
        {
            hbMoney = 1000,
            getEnmu = GetEnmu.Direct,
            GetAction = () =>
            {
                // Runs only when the award panel invokes GetAction; it counts the completion, then
                // clears and saves the task.
                GameDataManager.Get.GameDataModel.AccomplishDownLoadTaskNum++;
                JsonTool.Save(GameDataManager.Get.GameDataModel);
                UIManager.Get.GetPanel<DownLoadTaskPanel>().refreshCiShuView();
                DownLoadTaskModel.dueDataTime = "";
                IsAccomplish = false;
                Save();
                StatisticsManager.Get.SendEvent(StatisticsConfig.EventId.DownLoadTaskNum);
                if (StartTaskPlatform != -1)
                {
                    StatisticsManager.Get.SendEvent(StartTaskPlatform == 0 ? StatisticsConfig.EventId.KS_DownLoadTaskNum : StatisticsConfig.EventId.YLB_DownLoadTaskNum);
                }
            }
        }, UILevel.Default);
    }

    void Save()
    {
        JsonTool.Save(DownLoadTaskModel);
    }

    /// <summary>
    /// 设置按钮可交互
    /// </summary>
    public Action<bool> refreshView;
    /// <summary>
    /// 刷新次数
    /// </summary>
    public Action refreshCiShuView;
}
