/*
 * Keeps task progress in GameDataManager's GameTaskModel and mirrors it in TaskGo rows made by the
 * AcceptTaskRefreshView callback, which the task page must set before any row appears. Tasks come
 * from principal tasks in Config.PrincipalTaskDic, which are accepted whenever progress or the
 * view is refreshed, everyday tasks accepted by id, and the single ten-level task. RefreshTask
 * adds progress by condition sign and GetAward claims a task and removes its row. These changes
 * save the model through JsonTool and recount claimable tasks for both red-dot callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务系统：接受主线、每日和十关任务，按条件标记推进进度，领取奖励，刷新任务页面和红点。
/// 进度保存在 GameTaskModel 里。
/// </summary>
public class TaskManager : UnityDoDesSingle<TaskManager>
{
    /// <summary>
    /// 十关任务的 id（每日任务，有单独的预制体）
    /// </summary>
    public const int TenTaskId = 1000;

    /// <summary>
    /// 任务页面生成任务条目：(任务, 是否每日任务) => 条目
    /// </summary>
    public Func<Task, bool, GameObject> AcceptTaskRefreshView;
    /// <summary>
    /// 可领取任务总数（下方菜单栏红点）
    /// </summary>
    public Action<int> RefreshTaskTotip;
    /// <summary>
    /// 可领取的主线、每日任务数（任务页面红点）
    /// </summary>
    public Action<int, int> LineOrEvertRefreshTaskTotip;

    readonly List<TaskGo> taskGos = new List<TaskGo>();

    GameTaskModel Model
    {
        // The model is read through GameDataManager on every access, so a model replaced there is
        // used without any caching here.
        get { return UnityDoDesSingle<GameDataManager>.Get.GameTaskModel; }
    }

    /// <summary>
    /// 接受今天的十关任务
    /// </summary>
    public void AcceptTenEveryTask()
    {
        // This id marks today's ten-level task as accepted; any other id means it still has to be
        // created.
        if (Model.TenEveryTask.id == TenTaskId)
        {
            return;
        }
        // The task is built here rather than read from a table, and its red-packet reward is
        // GameManager.HBMoneyAward at the moment of acceptance.
        Model.TenEveryTask = new Task()
        {
            id = TenTaskId,
            describe = "今日过10关",
            condition = new List<TaskCondition> { new TaskCondition { conditionSign = "play", targetAmount = 10 } },
            hbMoney = GameManager.HBMoneyAward
        };
        Save();
        AddView(Model.TenEveryTask, true);
    }

    /// <summary>
    /// 接受任务，已接受的不重复
    /// </summary>
    public void AcceptTask(int id, bool isevery)
    {
        List<Task> tasks = isevery ? Model.everydayTask : Model.principalTask;
        // Duplicates are judged by id within the chosen list only.
        if (tasks.Exists(t => t.id == id))
        {
            return;
        }
        // An id that GameDataManager does not return is ignored, so nothing is saved or shown.
        Task task = isevery ? UnityDoDesSingle<GameDataManager>.Get.GetEverydayTaskModel(id) : UnityDoDesSingle<GameDataManager>.Get.GetPrincipalTaskModel(id);
        if (task == null)
        {
            return;
        }
        tasks.Add(task);
        Save();
        AddView(task, isevery);
    }

    /// <summary>
    /// 主线任务全部接受，按各自进度推进
    /// </summary>
    void AcceptPrincipalTask()
    {
        foreach (int id in Config.PrincipalTaskDic.Keys)
        {
            AcceptTask(id, false);
        }
    }

    /// <summary>
    /// 推进条件标记相同的未领取任务
    /// </summary>
    public void RefreshTask(TaskArgs args)
    {
        // Accepting principal tasks first means newly configured ones exist before progress is
        // added, so they also receive this event's amount.
        AcceptPrincipalTask();
        foreach (Task task in AllTasks())
        {
            if (task.isGet)
            {
                continue;
            }
            foreach (TaskCondition c in task.condition)
            {
                if (c.conditionSign == args.sign)
                {
                    // Progress is capped at the target; for example, 9/10 plus 3 becomes 10/10.
                    c.currAmount = Math.Min(c.currAmount + args.amount, c.targetAmount);
                }
            }
        }
        Save();
        foreach (TaskGo go in taskGos)
        {
            if (go != null)
            {
                // Rows destroyed elsewhere compare equal to null in Unity, hence the null checks
                // here and below.
                go.Refresh();
            }
        }
        RefreshTotip();
    }

    /// <summary>
    /// 换日后重新接受每日任务并重建任务页面
    /// </summary>
    public void RefreshAllTask()
    {
        GameManager.Ins.AppTask(false);
        RefreshAllTaskView();
    }

    /// <summary>
    /// 重建所有未领取任务的条目
    /// </summary>
    public void RefreshAllTaskView()
    {
        // Rows are destroyed and the list cleared before re-adding, so AddView's existence check
        // skips no task.
        foreach (TaskGo go in taskGos)
        {
            if (go != null)
            {
                Destroy(go.gameObject);
            }
        }
        taskGos.Clear();
        AcceptPrincipalTask();
        foreach (Task task in Model.principalTask)
        {
            AddView(task, false);
        }
        if (Model.TenEveryTask.id == TenTaskId)
        {
            AddView(Model.TenEveryTask, true);
        }
        foreach (Task task in Model.everydayTask)
        {
            AddView(task, true);
        }
        RefreshTotip();
    }

    /// <summary>
    /// 领取完成的任务奖励，条目随即移除
    /// </summary>
    public void GetAward(Task task)
    {
        // Claimed or unfinished tasks return without a reward, so a repeated click adds nothing;
        // isGet is saved before gold and red packets are granted.
        if (task.isGet || !IsFinish(task))
        {
            return;
        }
        task.isGet = true;
        Save();
        UnityDoDesSingle<GameDataManager>.Get.AddGlod(task.awardGold);
        UnityDoDesSingle<GameDataManager>.Get.AddHb(task.hbMoney);
        TaskGo go = taskGos.Find(g => g != null && g.Task == task);
        if (go != null)
        {
            taskGos.Remove(go);
            Destroy(go.gameObject);
        }
        Tooltip.ShowTooltip("领取成功！");
        RefreshTotip();
    }

    public static bool IsFinish(Task task)
    {
        // A task with an empty condition list counts as finished, since TrueForAll is true for an
        // empty list.
        return task.condition.TrueForAll(c => c.currAmount >= c.targetAmount);
    }

    /// <summary>
    /// 条目还不存在且任务未领取时生成条目
    /// </summary>
    void AddView(Task task, bool isevery)
    {
        // No row is made without a page callback; claimed tasks and tasks that already have a row,
        // compared by reference, are skipped.
        if (AcceptTaskRefreshView == null || task.isGet || taskGos.Exists(g => g != null && g.Task == task))
        {
            return;
        }
        taskGos.Add(AcceptTaskRefreshView(task, isevery).GetComponent<TaskGo>());
    }

    IEnumerable<Task> AllTasks()
    {
        foreach (Task task in Model.principalTask)
        {
            yield return task;
        }
        foreach (Task task in Model.everydayTask)
        {
            yield return task;
        }
        if (Model.TenEveryTask.id == TenTaskId)
        {
            yield return Model.TenEveryTask;
        }
    }

    /// <summary>
    /// 统计可领取任务数，刷新红点
    /// </summary>
    void RefreshTotip()
    {
        int line = Model.principalTask.FindAll(t => !t.isGet && IsFinish(t)).Count;
        int every = Model.everydayTask.FindAll(t => !t.isGet && IsFinish(t)).Count;
        // The ten-level task counts toward the everyday red dot.
        if (Model.TenEveryTask.id == TenTaskId && !Model.TenEveryTask.isGet && IsFinish(Model.TenEveryTask))
        {
            every++;
        }
        RefreshTaskTotip?.Invoke(line + every);
        LineOrEvertRefreshTaskTotip?.Invoke(line, every);
    }

    void Save()
    {
        JsonTool.Save(Model);
    }
}
