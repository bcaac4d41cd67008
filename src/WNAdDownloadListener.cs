/*
 * A Java proxy for the com.wannuosili.sdk download listener; each callback (start, finish,
 * failure) only logs the file and app names it receives.
 */
using UnityEngine;

/// <summary>
/// 优量宝下载情况监听 
/// </summary>
public class WNAdDownloadListener : AndroidJavaProxy
{
    public WNAdDownloadListener() : base("com.wannuosili.sdk.WNAdDownloadListener") { }

    public void onDownloadStarted(long totalBytes, string fileName, string appName) { Debug.Log("开始下载--fileName:" + fileName + "---appName:" + appName); }


    public void onDownloadFinished(long totalBytes, string fileName, string appName) { Debug.Log("结束--fileName:" + fileName + "---appName:" + appName); }

    public void onDownloadFailed(string fileName, string appName) { Debug.Log("下载报错--fileName:" + fileName + "---appName:" + appName); }
}
