/*
 * Builds the WeChat API object with GameManager's app id, registers it and sends an auth request
 * whose state packs the receiving object and method as "object|method". A false return from
 * sendReq is only logged, and the code arrives later, outside this call.
 */
using UnityEngine;

/// <summary>
/// 微信登录
/// </summary>
public static class WXTool
{
    /// <summary>
    /// 向微信请求登录授权码，结果由WXEntryActivity用UnitySendMessage(objName, method, code)发回
    /// </summary>
    public static void LogIn(string objName, string method)
    {
        AndroidJavaObject api = new AndroidJavaClass("com.tencent.mm.opensdk.openapi.WXAPIFactory")
            .CallStatic<AndroidJavaObject>("createWXAPI", YlbAdManager.GetActivity(), GameManager.WXID, true);
        api.Call<bool>("registerApp", GameManager.WXID);
        AndroidJavaObject req = new AndroidJavaObject("com.tencent.mm.opensdk.modelmsg.SendAuth$Req");
        req.Set("scope", "snsapi_userinfo");
        // state原样带回，WXEntryActivity按它找到接收code的对象和方法
        req.Set("state", objName + "|" + method);
        if (!api.Call<bool>("sendReq", req))
        {
            Debug.Log("微信登录请求失败");
        }
    }
}
