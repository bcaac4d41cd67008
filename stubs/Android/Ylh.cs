// Stands in for the 优量汇 (GDT) Android SDK, com.qq.e: init and the reward video ad.
using UnityEngine;

namespace Android.Ylh
{
    [Java("com.qq.e.comm.managers.GDTAdSdk")]
    public static class GDTAdSdk
    {
        internal static bool inited;
        public static void init(Activity context, string appId) { inited = !string.IsNullOrEmpty(appId); }
    }

    [Java("com.qq.e.comm.util.AdError")]
    public class AdError
    {
        readonly int code;
        readonly string msg;
        public AdError(int code, string msg) { this.code = code; this.msg = msg; }
        public int getErrorCode() { return code; }
        public string getErrorMsg() { return msg; }
    }

    /// One listener for load and show, given at construction, as the SDK has it.
    [Java("com.qq.e.ads.rewardvideo.RewardVideoAD")]
    public class RewardVideoAD
    {
        readonly string posId;
        readonly AndroidJavaProxy listener;
        bool loaded;

        public RewardVideoAD(Activity context, string posId, AndroidJavaProxy listener)
        {
            this.posId = posId;
            this.listener = listener;
        }

        public void loadAD()
        {
            if (!GDTAdSdk.inited || string.IsNullOrEmpty(posId))
            {
                Looper.Play(listener, ("onError", new object[] { new AdError(2001, "sdk not initialised or no pos id") }));
                return;
            }
            Looper.Post(() =>
            {
                loaded = true;
                listener.Invoke("onADLoad", null);
            });
        }

        public void showAD(Activity activity)
        {
            if (!loaded)
            {
                Looper.Play(listener, ("onError", new object[] { new AdError(4014, "ad not loaded") }));
                return;
            }
            loaded = false;
            Looper.Play(listener, ("onADShow", null), ("onVideoComplete", null), ("onReward", null), ("onADClose", null));
        }
    }
}
