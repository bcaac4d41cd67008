/// <summary>
/// Groups the fixed identifiers each ad platform needs, with one nested static class per platform:
/// an app id, plus placement ids for reward video and, where a platform has them, for splash, feed
/// and full-screen video.
/// </summary>
public class AdConfig
{
    public static class Ylh
    { 
        public const string AppId = "YOUR_YLH_APP_ID";
        public const string RewardVideoPosId = "YOUR_YLH_REWARD_VIDEO_POS_ID";
        public const string splashPosId= "YOUR_YLH_SPLASH_POS_ID";
        public const string FeedAdPosId = "YOUR_YLH_FEED_AD_POS_ID";      
    }
    public static class Csj
    {
        public const string AppId = "YOUR_CSJ_APP_ID";
        public const string RewardVideoPosId = "YOUR_CSJ_REWARD_VIDEO_POS_ID";
        public const string splashPosId= "YOUR_CSJ_SPLASH_POS_ID";
        public const string FeedAdPosId = "YOUR_CSJ_FEED_AD_POS_ID";
        public const string FullScreenVideoPosId = "YOUR_CSJ_FULL_SCREEN_VIDEO_POS_ID";
    }
    public static class Ks
    {
        public const string AppId = "YOUR_KS_APP_ID";
        /// <summary>
        /// This platform's reward-video placement id is a long, while the other platforms use
        /// strings.
        /// </summary>
        public const long RewardVideoPosId = 0L;
    }
    public static class Ylb
    {
        public const string AppId = "YOUR_YLB_APP_ID";
        public const string RewardVideoPosId = "YOUR_YLB_REWARD_VIDEO_POS_ID";
    }
    public static class SigMob
    {
        public const string AppId = "YOUR_SIGMOB_APP_ID";
        /// <summary>
        /// Only this platform carries an app key alongside its app id.
        /// </summary>
        public const string AppKey = "YOUR_SIGMOB_APP_KEY";
        public const string RewardVideoPosId = "YOUR_SIGMOB_REWARD_VIDEO_POS_ID";

    }
}
