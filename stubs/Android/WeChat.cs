// Stands in for the WeChat open SDK's login (com.tencent.mm.opensdk) and the app's WXEntryActivity that hands the code to Unity.
using System;

namespace Android.WeChat
{
    [Java("com.tencent.mm.opensdk.openapi.WXAPIFactory")]
    public static class WXAPIFactory
    {
        public static IWXAPI createWXAPI(Activity context, string appId, bool checkSignature) { return new IWXAPI { appId = appId }; }
    }

    [Java("com.tencent.mm.opensdk.openapi.IWXAPI")]
    public class IWXAPI
    {
        internal string appId;
        bool registered;

        public bool registerApp(string appId)
        {
            registered = appId == this.appId;
            return registered;
        }

        /// The user confirms in WeChat; the answer comes back through WXEntryActivity with a new code.
        public bool sendReq(SendAuthReq req)
        {
            if (!registered)
            {
                return false;
            }
            Looper.Post(() => WXEntryActivity.onResp(new SendAuthResp { errCode = 0, code = Guid.NewGuid().ToString("N"), state = req.state }));
            return true;
        }
    }

    [Java("com.tencent.mm.opensdk.modelmsg.SendAuth$Req")]
    public class SendAuthReq
    {
        public string scope;
        public string state;
    }

    [Java("com.tencent.mm.opensdk.modelmsg.SendAuth$Resp")]
    public class SendAuthResp
    {
        public int errCode;
        public string code;
        public string state;
    }

    /// The app's own entry activity: state carries "object|method", the code goes there.
    [Java("com.solrezo.wxapi.WXEntryActivity")]
    public static class WXEntryActivity
    {
        public static void onResp(SendAuthResp resp)
        {
            string[] target = resp.state.Split('|');
            if (resp.errCode == 0 && target.Length == 2)
            {
                UnityPlayer.UnitySendMessage(target[0], target[1], resp.code);
            }
        }
    }
}
