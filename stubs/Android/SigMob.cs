// Stands in for the SigMob Android SDK (com.sigmob.windad), under the namespace of SigMob's Unity plugin: init and the reward video ad.
using UnityEngine;
using Android;

namespace Wind.Advertisements.Android
{
    [Java("com.sigmob.windad.WindAdOptions")]
    public class WindAdOptions
    {
        public readonly string appId, appKey;
        public WindAdOptions(string appId, string appKey) { this.appId = appId; this.appKey = appKey; }
    }

    [Java("com.sigmob.windad.WindAds")]
    public class WindAds
    {
        static readonly WindAds ads = new WindAds();
        internal bool started;
        public static WindAds sharedAds() { return ads; }
        public bool startWithOptions(Activity activity, WindAdOptions options) { return started = !string.IsNullOrEmpty(options.appId) && !string.IsNullOrEmpty(options.appKey); }
    }

    [Java("com.sigmob.windad.rewardVideo.WindRewardAdRequest")]
    public class WindRewardAdRequest
    {
        public readonly string placementId;
        /// <summary>
        /// userId is dropped here, whereas the SigMob request keeps it for the reward.
        /// </summary>
        public WindRewardAdRequest(string placementId, string userId) { this.placementId = placementId; }
    }

    [Java("com.sigmob.windad.rewardVideo.WindRewardInfo")]
    public class WindRewardInfo
    {
        /// <summary>
        /// Every reward is reported as complete here, whatever was watched; in SigMob this reflects
        /// whether the video was watched through.
        /// </summary>
        public bool isComplete() { return true; }
    }

    /// One shared ad object with one listener; loaded placements can be shown once each.
    [Java("com.sigmob.windad.rewardVideo.WindRewardedVideoAd")]
    public class WindRewardedVideoAd
    {
        static readonly WindRewardedVideoAd instance = new WindRewardedVideoAd();
        AndroidJavaProxy listener;
        readonly System.Collections.Generic.HashSet<string> ready = new System.Collections.Generic.HashSet<string>();

        public static WindRewardedVideoAd sharedInstance() { return instance; }
        public void setWindRewardedVideoAdListener(AndroidJavaProxy listener) { this.listener = listener; }
        public bool isReady(string placementId) { return ready.Contains(placementId); }

        public bool loadAd(Activity activity, WindRewardAdRequest request)
        {
            string id = request.placementId;
            if (!WindAds.sharedAds().started)
            {
                Looper.Play(listener, ("onVideoAdLoadError", new object[] { 600100, id }));
                return false;
            }
            Looper.Post(() =>
            {
                ready.Add(id);
                listener.Invoke("onVideoAdLoadSuccess", new object[] { id });
            });
            return true;
        }

        public bool show(Activity activity, WindRewardAdRequest request)
        {
            string id = request.placementId;
            if (!ready.Remove(id))
            {
                return false;
            }
            // The playback events fire one per frame, with no video shown.
            Looper.Play(listener, ("onVideoAdPlayStart", new object[] { id }), ("onVideoAdPlayEnd", new object[] { id }),
                ("onVideoAdRewarded", new object[] { new WindRewardInfo(), id }), ("onVideoAdClosed", new object[] { id }));
            return true;
        }
    }
}
