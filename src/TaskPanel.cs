/*
 * Shows line and daily tasks, building one TaskGo object per task that TaskManager reports. Init
 * registers a badge callback that shows the pending counts and subscribes AddTask to
 * AcceptTaskRefreshView. It then asks TaskManager to refresh all views, so the callbacks must be
 * in place before that call. AddTask chooses the prefab, parent and data getter by task kind, then
 * initialises and binds each object.
 */
using UnityEngine;
using UnityEngine.UI;
public class TaskPanel : BaseUI
{
    public GameObject tentaskGo;
    public GameObject taskGo;
    public GameObject lineTotip;
    public GameObject evertTotip;
    public Transform parent;
    public Transform everyParent;
    private bool isopen;
    public override string UIPrefabName => "";

    public override string UIDescribe => "";

    public override void Init()
    {
        base.Init();
        isopen = true;
        Initialize();
        UnityDoDesSingle<TaskManager>.Get.LineOrEvertRefreshTaskTotip = (l, e) =>
          {
              if (l >0)
              {
                  lineTotip.SetActive(true);
                  lineTotip.GetComponentInChildren<Text>(true).text = l.ToString();
              }
              else
              {
                  lineTotip.SetActive(false);
              }
              if (e >0)
              {
                  evertTotip.SetActive(true);
                  evertTotip.GetComponentInChildren<Text>(true).text = e.ToString();
              }
              else
              {
                  evertTotip.SetActive(false);
              }
          };
        UnityDoDesSingle<TaskManager>.Get.RefreshAllTaskView();
    }
    public void Initialize()
    {
        // Each call adds another subscription, so AddTask would run once per call for every
        // accepted task.
        UnityDoDesSingle<TaskManager>.Get.AcceptTaskRefreshView += AddTask;
    }
    public GameObject AddTask(Task task,bool isevery)
    {
        GameObject go;
        // Daily tasks go under everyParent and read data through GetEverydayTask. The task with
        // TenTaskId uses the tentaskGo prefab instead of the shared one.
        if (isevery)
        {
            if (task.id == TaskManager.TenTaskId)
            {
                go = GameObject.Instantiate(tentaskGo, everyParent);
            }
            else
            {
                go = GameObject.Instantiate(taskGo, everyParent);
            }
            go.GetComponent<TaskGo>().GetTaskData = UnityDoDesSingle<GameDataManager>.Get.GetEverydayTask;
        }
        else
        {
            go = GameObject.Instantiate(taskGo, parent);
            go.GetComponent<TaskGo>().GetTaskData = UnityDoDesSingle<GameDataManager>.Get.GetTask;
        }
        // InitRefresh runs before BindAction, so the object has its task before its actions are
        // bound.
        go.GetComponent<TaskGo>().InitRefresh(task);

        go.GetComponent<TaskGo>().BindAction();

        return go;
    }
    public void BindAllGoAction()
    {
        // The true argument includes inactive objects, so this rebinds every TaskGo in the loaded
        // scenes, not only this panel's children.
        foreach (var item in GameObject.FindObjectsOfType<TaskGo>(true))
        {
            item.BindAction();
        }
    }
}
