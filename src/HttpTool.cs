/*
 * Runs the game's server calls as coroutines on this component. Each public method takes a control
 * from HttpPostListConfig, fills its JSON body, sets incident.OnCompleted to parse the reply, and
 * starts HttpRank. Reply handlers write results into GameDataManager's model, usually persist it
 * with JsonTool.Save, and notify listeners through refreshWxData, RefreshAdNumView or a caller's
 * action. A control carries the token the model held when it was built, so requests made before
 * WXSion stores the token send the earlier value. A handler that throws is caught inside SendMsg,
 * and its remaining steps are skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// Http服务
/// </summary>
public class HttpTool : UnityDoDesSingle<HttpTool>
{
    /// <summary>
    /// 监听获取微信图片+名字
    /// </summary>
    public Action<string, Texture> refreshWxData;



    /// <summary>
    /// Starts every control's SendMsg at once, then checks once per frame and calls action as soon
    /// as any one reports completion. If none ever completes, the loop keeps waiting. Every caller
    /// here passes a single control and a null action.
    /// </summary>
    public IEnumerator HttpRank(Action action = null, params HttpControl[] post)
    {
        for (int i = 0; i < post.Length; i++)
        {
            StartCoroutine(post[i].SendMsg());
        }
        while (true)
        {
            foreach (var item in post)
            {
                if (item.GetIsWancheng)
                {
                    action?.Invoke();
                    yield break;
                }
            }
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
    }
    /// <summary>
    /// 上传微信红包数据
    /// </summary>
    public void UploadingHbMoney(int HBMoney)
    {
        // The property builds a new control, so the body set below belongs only to this request.
        var wX = HttpPostListConfig.WXSetHBMoney;
        JsonData jsonData = new JsonData()
        {
            ["Diamond"] = HBMoney,
        };
        Debug.Log(jsonData.ToJson());
        Debug.Log("上传红包数据");
        // For example, HBMoney 50 produces the body {"Diamond":50}.
        wX.content = jsonData.ToJson();
        StartCoroutine(HttpRank(action: null, wX));
    }
    /// <summary>
    /// 上传数据
    /// </summary>
    public void UploadingGameData(JsonData data)
    {
        UnityEngine.Debug.Log("上传数据::" + data.ToJson());
        // Uses the same endpoint as the red-envelope upload, with the whole given object as the
        // body.
        var wX = HttpPostListConfig.WXSetHBMoney;
        wX.content = data.ToJson();
        StartCoroutine(HttpRank(action: null, wX));
    }
    /// <summary>
    /// 上传数据
    /// </summary>
    public void UploadingGameData()
    {
        // Level is sent as a string, while Diamond and Life are sent as the model's values. Life
        // carries WithdrawNum, the field WXSion fills from game_data Life.
        JsonData jsonData = new JsonData()
        {
            ["Level"] = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade.ToString(),
            ["Diamond"] = UnityDoDesSingle<GameDataManager>.Get.HbMoney,
            ["Life"] = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum,
        };
        UploadingGameData(jsonData);
    }
    /// <summary>
    /// 获取网络游戏数据并且放入Json字符串中
    /// </summary>
    /// <param name="action">用后台游戏数据退进行的操作</param>
    public void GetGameData(Action<string> action)
    {
        // The caller's action receives the raw response text unparsed, and it replaces any handler
        // already on the control.
        var gamedata = HttpPostListConfig.GetGameData;
        gamedata.incident.OnCompleted = action;
        StartCoroutine(HttpRank(action: null, gamedata));

    }
    /// <summary>
    /// 微信支付
    /// </summary>
    /// <param name="fee">金额</param>
    public void WXPay(int fee, Action succeedaction = null)
    {

        var pay = HttpPostListConfig.WXPay;
        JsonData getjson = new JsonData()
        {
            ["appid"] = "YOUR_WX_APPID",
            ["pay_order_no"] = string.Format("JFMNQ{0}{1}", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds), UnityEngine.Random.Range(0, 99)),
            ["fee"] = fee,
            ["desc"] = "减肥模拟器提现"
        };
        pay.content = getjson.ToJson();
        // The request succeeds only when message is exactly ok; any other message is shown to the
        // player through Tooltip.
        pay.incident.OnCompleted = (s) =>
        {
            var de = JsonMapper.ToObject(s);
            if (de["message"].ToString() == "ok")
            {
                succeedaction?.Invoke();
            }
            else
            {
                Tooltip.ShowTooltip(de["message"].ToString());
            }

        };
        StartCoroutine(HttpRank(action: null, pay));
    }
    /// <summary>
    /// 微信查询最近提现记录表
    /// </summary>
    /// <param name="action"></param>
    public void WXQuery(Action<List<query>> action = null)
    {
        // The list is filled inside the callback, so action receives it only after the reply
        // arrives and only if message is ok.
        List<query> queries = new List<query>();
        var wquery = HttpPostListConfig.WXquery;
        wquery.incident.OnCompleted = (s) =>
        {
            var de = JsonMapper.ToObject(s);
            if (de["message"].ToString() == "ok")
            {
                for (int i = 0; i < de["data"]["list"].Count; i++)
                {
                    queries.Add(new query()
                    {
                        fee =int.Parse(de["data"]["list"][i]["fee"].ToString()),
                        time_fmt=de["data"]["list"][i]["time_fmt"].ToString()
                    });
                }
                action?.Invoke(queries);
            }


        };
        StartCoroutine(HttpRank(action: null, wquery));
    }


    /// <summary>
    /// 获取微信头像
    /// </summary>
    public void WXGetIcon(string url, Action<Texture> action = null)
    {
        // A new control is made for each call, so separate avatar fetches share no state.
        var icon = new HttpControl(url);
        StartCoroutine(icon.GetIcon((t) =>
        {
            action?.Invoke(t);
        }));
    }
    /// <summary>
    ///  微信登入获取信息
    /// </summary>
    /// <param name="code"></param>
    public void WXSion(string code, Action action = null)
    {
        JsonData json = new JsonData();
        json["appid"] = "YOUR_WX_APPID";
        json["code"] = code;
        json["os"] = "android";
        // WXLoin is built with the token held before login; the new token is stored only inside
        // the callback.
        var lo = HttpPostListConfig.WXLoin;
        lo.content = json.ToJson();
        lo.incident.OnCompleted = (data) =>
        {
            UnityDoDesSingle<GameDataManager>.Get.isone = true;
            JsonData jsonData = JsonMapper.ToObject(data);
            // The token is stored first so that the upload built later in this handler carries it.
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token = jsonData["data"]["token"].ToString();
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxName = jsonData["data"]["nickname"].ToString();
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl = jsonData["data"]["avatar"].ToString();
            UnityEngine.Debug.Log("登入后获取的关卡::::" + jsonData["data"]["game_data"]["Level"].ToString());
            UnityEngine.Debug.Log("登入后获取的钱::::" + jsonData["data"]["game_data"]["Diamond"].ToString());

            // game_data Life becomes the total withdrawal count and WithdrawalCntToday becomes
            // today's count. Both must parse as integers, or the rest of the handler is skipped.
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum = int.Parse(jsonData["data"]["game_data"]["Life"].ToString());
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum = int.Parse(jsonData["data"]["game_data"]["WithdrawalCntToday"].ToString());
            UnityEngine.Debug.Log("今日体现次数" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum);
            UnityEngine.Debug.Log("总共提现次数++++++++++" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum);
            // A nonzero Diamond replaces the local money with the server value and recomputes the
            // old-user flag. With "0", the local values are kept and uploaded instead.
            if (jsonData["data"]["game_data"]["Diamond"].ToString() != "0")
            {
                UnityDoDesSingle<GameDataManager>.Get.HbMoney = int.Parse(jsonData["data"]["game_data"]["Diamond"].ToString());
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser = int.Parse(jsonData["data"]["game_data"]["HasWithdrawal"].ToString()) == 1;

                // The user counts as old when HasWithdrawal is 1 or Level is non-empty. For
                // example, HasWithdrawal 0 with Level "3" still gives true.
                if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser || !string.IsNullOrEmpty(jsonData["data"]["game_data"]["Level"].ToString()))
                {
                    UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser = true;
                    UnityEngine.Debug.Log("不是空");
                }
                else
                {
                    UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser = false;
                    UnityEngine.Debug.Log("是空");
                }
                JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                // Both branches upload the current local state, so after login the server holds
                // whatever this handler merged.
                UploadingGameData();
            }
            else
            {
                UploadingGameData();
            }
            UnityEngine.Debug.Log(string.Format("{0}  是不是老用户啊", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsOldUser));
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);


            // The avatar is fetched after saving. Listeners get the name and texture only if that
            // download succeeds, while action below runs at once without waiting for it.
            WXGetIcon(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl, (t) =>
            {
                UnityDoDesSingle<GameDataManager>.Get.WxIcon = t;
                refreshWxData?.Invoke(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxName, UnityDoDesSingle<GameDataManager>.Get.WxIcon);
            });
            action?.Invoke();

        };
        StartCoroutine(HttpRank(null, lo));
    }

    public void GetGameData()
    {


    }
    /// <summary>
    /// 获取体现金额
    /// </summary>
    /// <param name="action">操作action</param>
    public void GetHbMoney(Action<int> action = null)
    {
        // Uses the cached control, so its token and body are those from its first creation. Each
        // call replaces the previous handler.
        GetgameData.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            try
            {
                // If Diamond fails to parse, the empty catch ignores it and action is simply not
                // called.
                if (jsonData["data"]["Diamond"].ToString() != "" && jsonData["data"]["Diamond"].ToString() != "")
                    action?.Invoke(int.Parse(jsonData["data"]["Diamond"].ToString()));
            }
            catch (Exception)
            {

            }


        };
        StartCoroutine(HttpRank(null, GetgameData));


    }
    private HttpControl getgameData;
    /// <summary>
    /// Created on first use and then reused by every later GetHbMoney call.
    /// </summary>
    private HttpControl GetgameData
    {
        get
        {
            if (getgameData == null)
                getgameData = HttpPostListConfig.GetGameData;
            return getgameData;
        }
    }
    /// <summary>
    /// 继续刷新为了获取额外的值
    /// </summary>
    public Action<int> RefreshAdNumView;
    public Action<bool> RefMaxQuan;
    /// <summary>
    /// 刷新可初始化广告平台排名和请求数量以及屏蔽时间
    /// </summary>
    public void RefreshWebData(Action action = null)
    {
        var ts = HttpPostListConfig.GetGameConfigData;
        ts.incident.OnCompleted = (data) =>
        {
            Debug.Log("获网络数据" + data);
            JsonData jsonData = JsonMapper.ToObject(data);
            Debug.Log("获网络数据" + jsonData["status"]);
            if (jsonData["message"].ToString() == "ok")
            {
                jsonData = jsonData["data"];
                // Each rank from the server is lowered by one before being passed, so ttRank 1
                // becomes 0. Ranks, counts and times all go in the order tt, wn, gdt, ks, sig.
                UnityDoDesSingle<AdManager>.Get.SetRank(int.Parse(jsonData["ttRank"].ToString()) - 1, int.Parse(jsonData["wnRank"].ToString()) - 1, int.Parse(jsonData["gdtRank"].ToString()) - 1, int.Parse(jsonData["ksRank"].ToString()) - 1, int.Parse(jsonData["sigRank"].ToString()) - 1);
                UnityDoDesSingle<AdManager>.Get.SetEachNum(int.Parse(jsonData["ttNum"].ToString()), int.Parse(jsonData["wnNum"].ToString()), int.Parse(jsonData["gdtNum"].ToString()), int.Parse(jsonData["ksNum"].ToString()), int.Parse(jsonData["sigNum"].ToString()));
                UnityDoDesSingle<AdManager>.Get.SetMaxTime(int.Parse(jsonData["ttTime"].ToString()), int.Parse(jsonData["wnTime"].ToString()), int.Parse(jsonData["gdtTime"].ToString()), int.Parse(jsonData["ksTime"].ToString()), int.Parse(jsonData["sigTime"].ToString()));
                try
                {
                    // A missing or non-numeric jfCoin leaves MaxHbMoney unchanged without stopping
                    // the handler.
                    UnityDoDesSingle<GameDataManager>.Get.MaxHbMoney = int.Parse(jsonData["jfCoin"].ToString());
                }
                catch (System.Exception)
                {

                }

            }
            // Runs whether or not message was ok, but not if the parsing above threw.
            action?.Invoke();
        };
        StartCoroutine(HttpRank(action: null, ts));
    }
    /// <summary>
    /// get
    /// 刷新服务器版本号Job
    /// </summary>
    /// <returns></returns>
    public void RefreshApk()
    {
        var ts = HttpPostListConfig.GetGameConfigData;
        ts.incident.OnCompleted = (data) =>
        {
            JsonData jsonData = JsonMapper.ToObject(data);
            // Checks status rather than message, unlike RefreshWebData, even though both read the
            // same config reply.
            if ((int)jsonData["status"] == 1)
            {
                jsonData = jsonData["data"];
                try
                {
                    string version = jsonData["jfmnqDownLoadVersion"].ToString();
                    Debug.Log("app版本号" + version);
                    if (version != null)
                    {
                        UnityDoDesSingle<GameDataManager>.Get.DownLoadVersion = version;
                        // The server version must parse as an integer. If it is greater than
                        // GameManager.DownLoadVersion, for example 5 against 4, the download URL
                        // is stored and UpdatePanel opens.
                        if (int.Parse(version) > GameManager.DownLoadVersion)
                        {
                            UnityDoDesSingle<GameDataManager>.Get.DownLoadApkUrl = jsonData["jfmnqDownLoadUrl"].ToString();
                            UnityDoDesSingle<UIManager>.Get.OpenUI<UpdatePanel>(null, UILevel.Default);
                        }

                        // The version string is saved whether or not an update was offered.
                        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.DownLoadVersion);

                    }
                }
                catch (System.Exception)
                {

                }
            }

        };
        StartCoroutine(HttpRank(action: null, ts));
    }
    /// <summary>
    /// 验证令牌
    /// </summary>
    /// <param name="advKing"></param>
    public void PostVerify(int advKing)
    {
        // Sends the passport last stored by GetPassportNow, or an empty string if none has arrived
        // yet, together with the ad platform number.
        var vf = HttpPostListConfig.PostUpVerify;
        JsonData jsonData = new JsonData()
        {
            ["passport"] = Passport,
            ["ad_platform"] = advKing
        };
        vf.content = jsonData.ToJson();
        vf.incident.OnCompleted = (s) =>
        {
            var todic = JsonMapper.ToObject(s);
            if (int.Parse(todic["status"].ToString()) == 1)
            {
                todic = todic["data"];
                // The total ad count is the sum of four per-platform counters. For example, 2, 3,
                // 0 and 1 give 6, which is saved and passed to RefreshAdNumView.
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum =
                 int.Parse(todic["video_times_csj"].ToString())
                + int.Parse(todic["video_times_ylb"].ToString())
                + int.Parse(todic["video_times_ylh"].ToString())
                + int.Parse(todic["video_times_ks"].ToString());
                Debug.Log("PostVerify:总共观看广告次数" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum);
                JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                RefreshAdNumView?.Invoke(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdSunNum);
                UnityEngine.Debug.Log("上传成功");
            }
            else
            {
                UnityEngine.Debug.Log("上传令牌失败：" + JsonMapper.ToObject(s)["message"].ToString());
            }
        };
        StartCoroutine(HttpRank(null, vf));
    }

    /// <summary>
    /// 获取广告看完的令牌
    /// </summary>
    private string Passport = "";
    /// <summary>
    /// get
    /// 获取广告看完的令牌
    /// </summary>
    /// <returns></returns>
    public void GetPassportNow()
    {
        // Without a login token no request is made, and Passport keeps its previous value.
        if (string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token))
        {
            return;
        }
        var pass = HttpPostListConfig.Passport;
        JsonData jsonData = new JsonData()
        {
            ["expire_in"] = 18
        };
        pass.content = jsonData.ToJson();
        pass.incident.OnCompleted = (data) =>
        {
            var todic = JsonMapper.ToObject(data);
            // Passport is replaced only when status is "1" and the returned passport is non-empty.
            if (todic["status"].ToString() == "1" &&
                todic["data"]["passport"].ToString() != "" &&
                todic["data"]["passport"].ToString() != "")
            {
                int status = int.Parse(todic["status"].ToString());
                if (status == 1)
                {
                    Passport = todic["data"]["passport"].ToString();
                }
                if (status >= 400)
                {
                    Debug.Log("你的网络不给力，请重试！");
                }
            }
        };
        StartCoroutine(HttpRank(null, pass));
    }

    /// <summary>
    /// Refreshes today's withdrawal count, and with isSum also the total from Life, then saves and
    /// calls action.
    /// </summary>
    public void GetWxIsWithdrawal(bool isSum = false, Action action = null, bool isreturn = false)
    {
        var gameData = HttpPostListConfig.GetGameData;
        gameData.incident.OnCompleted = (data) =>
        {
            var todic = JsonMapper.ToObject(data);
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum = int.Parse(todic["data"]["WithdrawalCntToday"].ToString());
            Debug.Log(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.DayWithdrawNum);
            if (isSum)
            {
                UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum = int.Parse(todic["data"]["Life"].ToString());
                Debug.Log("提现总次数" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum);

            }
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
            action?.Invoke();
        };
        StartCoroutine(HttpRank(null, gameData));
    }
    public void GetWxWithdrawNum()
    {
        // Refreshes only the total count from Life and saves it, with no completion callback.
        var gameData = HttpPostListConfig.GetGameData;
        gameData.incident.OnCompleted = (data) =>
        {
            var todic = JsonMapper.ToObject(data);
            UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum = int.Parse(todic["data"]["Life"].ToString());
            Debug.Log("提现总次数" + UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WithdrawNum);
            JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);

        };
        StartCoroutine(HttpRank(null, gameData));
    }

    /// <summary>
    /// 广告登入操作就是获取广告Token
    /// </summary>
    public void AdSLogin()
    {
        // Requests an ad token only when none is stored, sending the device id and channel name.
        if (string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdToken))
        {
            var ad = HttpPostListConfig.NewUser;
            JsonData jsonData = new JsonData()
            {
                ["device_id"] = Tool.GetAppDevice_id(),
                ["channel"] = Tool.GetChannelName()
            };
            ad.content = jsonData.ToJson();
            ad.incident.OnCompleted = (data) =>
            {
                // Checked again when the reply arrives, so a token stored in the meantime is not
                // overwritten.
                if (string.IsNullOrEmpty(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdToken))
                {
                    JsonData adjson = JsonMapper.ToObject(data);
                    if (adjson["status"].ToString() == "1")
                    {
                        Debug.Log("获取到的广告Token");
                        UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdToken = adjson["data"]["token"].ToString();
                        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GameDataModel);
                    }
                }
            };
            StartCoroutine(HttpRank(null, ad));
        }
    }

    /// <summary>
    /// 上传广告统计
    /// </summary>
    public void SendAds()
    {
        // Sends the stored ad token, which is empty until AdSLogin has stored one. The reply is
        // only logged.
        var ad = HttpPostListConfig.Incview;
        var data = new JsonData()
        {
            ["token"] = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AdToken,
        }.ToJson();
        ad.content = data;
        ad.incident.OnCompleted = (s) =>
        {
            Debug.Log("广告统计发送成功");
        };
        StartCoroutine(HttpRank(null, ad));
    }

    /// <summary>
    /// 微信提现数据模型
    /// </summary>
    public class query
    {
        /// <summary>
        /// 金额
        /// </summary>
        public int fee;
        /// <summary>
        /// 时间戳
        /// </summary>
        public string time_fmt;
    }
}
