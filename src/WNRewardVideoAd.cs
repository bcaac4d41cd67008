/*
 * Wraps a Java rewarded-video ad object. Each call first checks that an ad is held and then
 * forwards to the matching Java method. Setting the interaction listener first attaches a
 * WNAdDownloadListener when getType reports 5.
 */
using System;
using UnityEngine;

/// <summary>
/// 激励广告信息
/// </summary>
public sealed class WNRewardVideoAd : IDisposable
{
    private AndroidJavaObject ad;

    public void Dispose()
    {
    }

    public WNRewardVideoAd(AndroidJavaObject ad)
    {
        this.ad = ad;
    }

    /// <summary>
    /// 设置广告交互监听
    /// </summary>
    public void SetInteractionListener(InteractionListener Listener)
    {
        if (this.ad != null)
        {
            // This is the int-returning GetType declared below, not object.GetType; it reads
            // getType from Java, or gives -1 when no ad is held.
            if (this.GetType() == 5)
            {
                this.SetDownloadListener(new WNAdDownloadListener());
            }
            this.ad.Call("setInteractionListener", new object[] { Listener });
        }
    }

    /// <summary>
    /// 展示广告,必须传入主线程(unity 主线程) activity
    /// </summary>
    public void ShowRewardVideoAd(AndroidJavaObject Activity)
    {
        if (this.ad != null)
        {
            this.ad.Call("showRewardVideoAd", new object[] { Activity });
        }
    }

    /// <summary>
    /// 设置下载监听
    /// </summary>
    public void SetDownloadListener(WNAdDownloadListener wNAdDownload)
    {
        if (this.ad != null)
        {
            this.ad.Call("setDownloadListener", new object[] { wNAdDownload });
        }
    }

    public int GetType()
    {
        if (ad != null)
        {
            // Asks the Java ad for its type each time; nothing is cached.
            return this.ad.Call<int>("getType");
        }
        return -1;
    }
}
