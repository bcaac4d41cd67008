/*
 * List row for one task. InitRefresh stores the Task and fills the fixed texts, and Refresh
 * recomputes progress and the claim button from the task's conditions. BindAction wires the claim
 * button to TaskManager.GetAward, going through a rewarded ad first when GetTaskData reports
 * isMustLookAds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务条目：显示描述、进度、奖励，完成后可领取（必看视频的任务先看激励视频）。
/// </summary>
public class TaskGo : MonoBehaviour
{
    public Text describe_text;
    public Text schedule_text;
    public Text award_text;
    public Button get;

    /// <summary>
    /// 按 id 取任务表数据（是否必看视频）
    /// </summary>
    public Func<int, TaskTest> GetTaskData;

    public Task Task { get; private set; }

    public void InitRefresh(Task task)
    {
        Task = task;
        describe_text.text = task.describe;
        // The red-packet reward takes precedence: hbMoney 50 with awardGold 200 shows 50, and gold
        // shows only when hbMoney is 0 or less.
        award_text.text = (task.hbMoney > 0 ? task.hbMoney : task.awardGold).ToString();
        Refresh();
    }

    /// <summary>
    /// 刷新进度和领取按钮
    /// </summary>
    public void Refresh()
    {
        // Progress is summed over all conditions, so 3/10 plays plus 1/2 ads shows 4/12, while the
        // button needs each condition met on its own.
        int curr = 0, target = 0;
        foreach (TaskCondition c in Task.condition)
        {
            curr += c.currAmount;
            target += c.targetAmount;
        }
        schedule_text.text = $"{curr}/{target}";
        get.interactable = TaskManager.IsFinish(Task);
    }

    public void BindAction()
    {
        // Clearing first lets BindAction be called again without stacking claim handlers.
        get.onClick.RemoveAllListeners();
        get.onClick.AddListener(() =>
        {
            TaskTest data = GetTaskData?.Invoke(Task.id);
            if (data != null && data.isMustLookAds)
            {
                // The task is captured now, so the ad callback claims this task even if the row is
                // reinitialized before the ad ends.
                Task task = Task;
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() => UnityDoDesSingle<TaskManager>.Get.GetAward(task), false);
            }
            else
            {
                UnityDoDesSingle<TaskManager>.Get.GetAward(Task);
            }
        });
    }
}
