/*
 * Builds the HttpControl for each server endpoint under one base address. All of them use POST
 * except the avatar fetch, which GetIcon sends as GET. Apart from the shared GetTimestamp field,
 * every property creates a new HttpControl on each access and reads the current token from
 * GameDataManager at that moment. A control built before the token changes therefore keeps the old
 * value. Most bodies start empty, and callers set content before sending.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// http请求配置表
/// </summary>
public class HttpPostListConfig
{
    /// <summary>
    /// 1，post需要的Url头
    /// </summary>
    private const string UrlTop = "https://api.example:15003/";
    /// <summary>
    /// Post:获取毫秒级时间戳
    /// </summary>
    public static HttpControl GetTimestamp = new HttpControl(UrlTop+"ts","","",1);

    /// <summary>
    /// Post:获取gameData
    /// </summary>
    public static HttpControl GetGameData
    {
        get
        {
            // The body is the serialized getjson object, and the token is whatever the model holds
            // when this property is read.
            return new HttpControl(UrlTop + "v2/game/data/get", getjson.ToJson(), UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }
    /// <summary>
    /// Serialized again on every access. Only the appid key is set, so the game-data and config
    /// requests send the same body.
    /// </summary>
    private static JsonData getjson = new JsonData()
    {
        ["appid"] = "YOUR_WX_APPID"
    };
    /// <summary>
    /// Post:获取配置表
    /// </summary>
    public static HttpControl GetGameConfigData
    {
        get
        {
            // Same body and token source as GetGameData, but aimed at the config endpoint that
            // RefreshWebData and RefreshApk parse.
            return new HttpControl(UrlTop + "conf/get", getjson.ToJson(), UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:jscode2session登入
    /// </summary>
    public static HttpControl WXLoin
    {
        get
        {
            // The body is empty here; WXSion fills in appid, code and os before sending.
            return new HttpControl(UrlTop + "v2/wx/app/login", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:获取头像
    /// </summary>
    public static HttpControl WXIcon => new HttpControl(UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxIconUrl);

    /// <summary>
    /// Post:设置微信红包的值
    /// </summary>
    public static HttpControl WXSetHBMoney
    {
        get
        {
            // Shared by the red-envelope upload and the general game-data upload, and each caller
            // supplies its own JSON body.
            return new HttpControl(UrlTop + "v2/game/data/set", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:微信支付
    /// </summary>
    public static HttpControl WXPay
    {
        get
        {
            return new HttpControl(UrlTop + "v5/qywx/pay", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:微信查询
    /// </summary>
    public static HttpControl WXquery
    {
        get
        {
            return new HttpControl(UrlTop + "v2/qywx/query", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:上传激励广告观看令牌验证
    /// </summary>
    public static HttpControl PostUpVerify
    {
        get
        {
            // Sent with an empty body; PostVerify adds the passport and the ad platform number.
            return new HttpControl(UrlTop + "passport/verify", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    /// Post:获取激励广告观看令牌
    /// </summary>
    public static HttpControl Passport
    {
        get
        {
            // PostVerify later sends back the passport returned here; GetPassportNow supplies the
            // expire_in body.
            return new HttpControl(UrlTop + "passport", "", UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token, 1);
        }
    }

    /// <summary>
    ///Post: 新用户生成唯一的token
    /// </summary>
    public static HttpControl NewUser
    {
        get
        {
            // Passes an empty string as the Authorization value; the body, set by AdSLogin,
            // carries the device id and channel.
            return new HttpControl(UrlTop +"stat/newuser", "", "", 1);
        }
    }
    /// <summary>
    /// Post:上传广告统计
    /// </summary>
    public static HttpControl Incview
    {
        get
        {
            // Also sent with an empty Authorization value; SendAds puts the ad token in the body
            // instead.
            return new HttpControl(UrlTop + "stat/incview", "", "", 1);
        }
    }
}
