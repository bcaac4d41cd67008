/*
 * Bottom menu bar whose toggles open or hide the task and profile panels, sliding in on Open and
 * out on Hide. Init stores the bar's resting position. OpenMyPanel lets other panels switch the
 * profile toggle on while passing a one-time isOne flag to MyPanel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : BaseUI
{
    public override string UIPrefabName => "MenuPanel";

    public override string UIDescribe => "下方菜单栏";

    public Toggle task;
    public Toggle my;
    public Toggle play;

    public GameObject taskNumTotip;

    Vector3 point;

    public override void Init()
    {
        base.Init();
        point = transform.position;
        task.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<TaskPanel>();
            }
            else
            {
                UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
            }
        });
        my.onValueChanged.AddListener((bool b) =>
        {
            if (b)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<MyPanel>(new MyPanelData()
                {
                    isOne = isone
                });
                // isone is consumed by a single open and reset, so only the open made through
                // OpenMyPanel(true) carries it.
                isone = false;
            }
            else
            {
                UnityDoDesSingle<UIManager>.Get.HideUI<MyPanel>();
            }
        });

        UnityDoDesSingle<TaskManager>.Get.RefreshTaskTotip += RefreshTaskTotip;
    }

    private void Update()
    {
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        transform.DOMoveY(point.y, 0.3f).SetEase(Ease.OutCirc);
    }
    /// <summary>
    /// Only slides the bar down to y = -400; base.Hide is not called.
    /// </summary>
    public override void Hide()
    {
        transform.DOMoveY(-400, 0.3f).SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// The badge shows the pending task count; zero or a negative count hides it.
    /// </summary>
    void RefreshTaskTotip(int num)
    {
        if (num > 0)
        {
            taskNumTotip.SetActive(true);
            taskNumTotip.GetComponentInChildren<Text>().text = num.ToString();
        }
        else
        {
            taskNumTotip.SetActive(false);
        }
    }
    bool isone;
    public void OpenMyPanel(bool isone = false)
    {
        this.isone = isone;
        // Setting isOn fires the toggle listener in Init, which opens MyPanel with the stored
        // flag.
        my.isOn = true;
    }

    public void OpenPlayPanel()
    {
        play.isOn = true;
    }
}
