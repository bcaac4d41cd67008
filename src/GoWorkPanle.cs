/*
 * Runs the part-time work panel: a player with turns left starts a timed shift, waits out a
 * countdown, then watches a reward ad to claim an award. The work state lives in the shared
 * GoWorkModel (isWork, goWorkNum, Accomplish) and is written to disk through Save. GoWork either
 * starts a shift or claims one, and Refresh draws the idle view. The UpdateGame coroutine polls
 * once a second: it sets network availability, fetches a network time while a shift runs, and
 * switches this panel and the home panel's hongdian3 marker between countdown, claimable and idle
 * views. The isget and isfresh flags stop that loop from refetching or redrawing once a state is
 * reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoWorkPanle : BaseUI
{
    public override string UIPrefabName => "GoWorkPanle";

    public override string UIDescribe => "去打工页面";
    public Text DownTime_text;
    public Button goWork_but;
    public Button back;
    public Sprite[] icon;
    public Image tootipImage;

    /// <summary>
    /// Shift length in seconds; 3600 starts the countdown at 60:00.
    /// </summary>
    public int WorkTime = 3600;
    /// <summary>
    /// Set by UpdateGame once the finish time has passed; while true the loop stops fetching time
    /// and GoWork takes the claim path instead.
    /// </summary>
    bool isget;
    bool isopen;
    private float index = 1;
    HomeMainPlane homeMainPlane;
    public override void Init()
    {
        base.Init();

        goWork_but.onClick.AddListener(GoWork);
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<GoWorkPanle>();
        });

        // Draws the idle view at startup; Refresh touches HomeMainPlane.hongdian3, so UIManager
        // must be able to return that panel here.
        Refresh();
    }
    /// <summary>
    /// Read through GameDataManager on each access rather than cached, unlike the HomeMainPlane
    /// property below.
    /// </summary>
    GoWorkModel GoWorkModel
    {
        get
        {
            return UnityDoDesSingle<GameDataManager>.Get.GoWorkModel;
        }
    }

    /// <summary>
    /// Endless loop paced by the one-second wait at the bottom; each tick either updates the work
    /// view or marks the game offline.
    /// </summary>
    public IEnumerator UpdateGame()
    {
        while (true)
        {
            // Any reachability other than NotReachable counts as online and sets the static
            // IsHaveWifi flag that the home and profile buttons check.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GameManager.IsHaveWifi = true;

                GameManager.Ins.AppTask(true);
                //联网时间

                if (GoWorkModel.isWork)
                {
                    if (!isget)
                    {


                        // The local clock is the fallback whenever neither network source yields a
                        // usable time.
                        DateTime currtime = System.DateTime.Now;
                        using WWW www = new WWW("http://quan.suning.com/getSysTime.do");
                        // Yields one frame at a time until the request completes.
                        while (!www.isDone)
                        {
                            yield return 0;
                        }
                        // A reply longer than 200 characters is not parsed as the time JSON; the
                        // Date header of a second request is converted with OffLineTimer.GMT2Local
                        // instead.
                        if (www.text.Length > 200)
                        {
                            using WWW baiduwww = new WWW("https://www.baidu.com");
                            yield return baiduwww;
                            if (baiduwww.isDone && string.IsNullOrEmpty(baiduwww.error))
                            {
                                Dictionary<string, string> h = baiduwww.responseHeaders;

                                string header = "DATE";
                                string urlTime = null;
                                if (h != null && h.ContainsKey(header))
                                {
                                    h.TryGetValue(header, out urlTime);
                                }

                                if (urlTime == null)
                                {
                                    Debug.Log("DATE is null");
                                    currtime = System.DateTime.Now;
                                }
                                else
                                {
                                    currtime = OffLineTimer.GMT2Local(urlTime);
                                }
                            }
                        }
                        else
                        {
                            // If the JSON parse or the date conversion throws, currtime keeps the
                            // local clock value.
                            try
                            {
                                currtime = Convert.ToDateTime(JsonUtility.FromJson<OffLineTimer.WebTime>(www.text).sysTime2);
                            }
                            catch (Exception)
                            { }
                        }
                        // Remaining time is the stored finish time minus the fetched time; a
                        // finish 30 minutes ahead gives 1800 s and the text 30:00.
                        subtime = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(currtime);

                        // Past the finish, the claim sprite icon[1] and the home marker show, and
                        // isget halts further fetches until a claim clears it.
                        if (subtime.TotalSeconds <= 0)
                        {
                            isget = true; Debug.Log("可以领取"); tootipImage.sprite = icon[1]; tootipImage.SetNativeSize(); SetGoActive(tootipImage.gameObject, true); SetGoActive(DownTime_text.gameObject, false);
                            SetGoActive(HomeMainPlane.hongdian3, true);
                        }
                        else
                        {
                            downtimestring = TimeConversion((float)subtime.TotalSeconds) + "后可领取"; DownTime_text.text = downtimestring;
                            SetGoActive(DownTime_text.gameObject, true); SetGoActive(tootipImage.gameObject, false);
                            SetGoActive(HomeMainPlane.hongdian3, false);
                        }
                    }
                }
                else
                {
                    // The idle view is drawn once; GoWork clears isfresh, so it is redrawn again
                    // after that shift is claimed.
                    if (!isfresh)
                    {
                        if (GoWorkModel.goWorkNum > 0)
                        {
                            tootipImage.sprite = icon[0];
                            tootipImage.SetNativeSize();
                            tootipImage.gameObject.SetActive(true);
                            DownTime_text.gameObject.SetActive(false);
                            SetGoActive(HomeMainPlane.hongdian3, true);
                        }
                        else
                        {
                            Debug.Log("设置图");
                            DownTime_text.gameObject.SetActive(true);
                            DownTime_text.text = "今日打工次数以用完！";
                            tootipImage.gameObject.SetActive(false);
                            SetGoActive(HomeMainPlane.hongdian3, false);
                        }
                        isfresh = true;
                    }
                }

            }
            else
            {
                GameManager.IsHaveWifi = false;

            }

            // Runs online or offline on every tick, so the home panel's withdraw button is hidden
            // within a second of losing the network.
            UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().Withdrawbut.gameObject.SetActive(GameManager.IsHaveWifi);

            yield return new WaitForSeconds(1.0f);

        }

    }
    /// <summary>
    /// Looked up from UIManager on first use and cached afterwards.
    /// </summary>
    HomeMainPlane HomeMainPlane
    {
        get
        {
            if (homeMainPlane == null)
            {
                homeMainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
            }
            return homeMainPlane;
        }
    }
    /// <summary>
    /// Calls SetActive only when the object's own active state differs from the target iskai.
    /// </summary>
    void SetGoActive(GameObject go, bool iskai = true)
    {
        if (go.activeSelf != iskai)
            go.gameObject.SetActive(iskai);
    }
    /// <summary>
    /// icon[0] marks work available and icon[1] a finished shift, so icon needs at least two
    /// sprites.
    /// </summary>
    void Refresh()
    {
        if (GoWorkModel.goWorkNum > 0)
        {
            tootipImage.sprite = icon[0];
            tootipImage.SetNativeSize();
            tootipImage.gameObject.SetActive(true);
            DownTime_text.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3, true);
        }
        else
        {
            Debug.Log("设置图");
            DownTime_text.gameObject.SetActive(true);
            DownTime_text.text = "今日打工次数以用完！";
            tootipImage.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3, false);
        }
    }
    /// <summary>
    /// Two separate checks: start a shift when idle, online and with turns left, or claim when
    /// isget is set; isget implies isWork, so one tap acts on only one of them.
    /// </summary>
    public void GoWork()
    {
        if (!GoWorkModel.isWork && GoWorkModel.goWorkNum > 0)
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("此功能暂未开启");
                return;
            }

            // The shift is timed from the time OffLineTimer supplies, not the device clock.
            StartCoroutine(UnityDoDesSingle<OffLineTimer>.Get.GetCurrtime((DateTime d) =>
            {
                // A second tap's callback finds the shift already started and spends nothing.
                if (GoWorkModel.isWork) return;
                var time = d.AddSeconds(WorkTime);
                // Stored as a string; UpdateGame and the span below parse it back with
                // Convert.ToDateTime.
                GoWorkModel.Accomplish = time.ToString();
                GoWorkModel.isWork = true;

                // Parsing the string back drops fractions of a second, so span equals WorkTime to
                // the second: 3600 shows 60:00.
                TimeSpan span = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(d);
                Debug.Log("去打工了 ");
                DownTime_text.gameObject.SetActive(true);
                DownTime_text.text = TimeConversion((float)span.TotalSeconds) + "后可领取";
                tootipImage.gameObject.SetActive(false);
                SetGoActive(HomeMainPlane.hongdian3, false);

                // The turn is spent and saved only after the time arrives and the shift is
                // recorded.
                GoWorkModel.goWorkNum -= 1;
                isfresh = false;
                Save();
            }));
        }

        if (isget)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TimeJobVideo);
            // The claim runs only inside the ad's completion callback.
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd(() =>
            {
                //打工领取
                isget = false; GoWorkModel.isWork = false;

                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
                {
                    hbMoney = GameManager.GoWordAward,
                    getEnmu = GetEnmu.Direct,
                    GetAction = () =>
                    {
                        this.GoWorkModel.isWork = false;
                        // Overwrites the finish time with a fixed past timestamp before saving.
                        this.GoWorkModel.Accomplish = "2020-11-18 11:13:36";
                        Save();
                    }
                });
                // Shows the idle view right away using the current goWorkNum.
                Refresh();
            },false);

        }

    }
    string str;
    /// <summary>
    /// Formats seconds as minutes:seconds with minutes not capped at 60; 125.7 truncates to 125 and
    /// gives 2:05, 3600 gives 60:00.
    /// </summary>
    string TimeConversion(float num)
    {
        str = string.Format("{0}:{1}", (int)num / 60, ((int)num % 60).ToString("00"));
        return str;
    }

    void Save()
    {
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GoWorkModel);
    }
    TimeSpan subtime;
    string downtimestring;
    bool isfresh;
    DateTime currtime;
}
