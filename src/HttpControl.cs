/*
 * Wraps one HTTP request so it can be run as a coroutine. A constructor fixes the target, body,
 * Authorization value and verb. SendMsg sends the request and passes the response text to
 * incident.OnCompleted. GetIcon fetches a texture with a plain GET. The completion flag read
 * through GetIsWancheng is set only after a successful response whose handlers ran without
 * throwing, so callers can poll it to wait for the request. WebRequestCert only defers to the base
 * certificate check.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// http请求工具类
/// </summary>
public class HttpControl
{
    /// <summary>
    /// A method value of 1 selects POST and any other value selects GET. The flag starts false, so
    /// a new instance is never reported as complete.
    /// </summary>
    public HttpControl(string url, string content, string token, int method = 1)
    {
        this.url = url;
        this.content = content;
        this.token = token;
        isWancheng = false;
        this.method = method;
    }
    /// <summary>
    /// Only the URL is set, which leaves content and token null and method at 1. It is used for
    /// GetIcon, which reads none of those fields.
    /// </summary>
    public HttpControl(string url)
    {
        this.url = url;
        isWancheng = false;
    }


    /// <summary>
    /// http的事件集合
    /// </summary>
    public HttpIncident incident = new HttpIncident();
    /// <summary>
    /// 请求的url
    /// </summary>
    private string url;
    /// <summary>
    /// post需要传的的内容
    /// </summary>
    public string content;
    /// <summary>
    /// 授权令牌
    /// </summary>
    private string token;
    /// <summary>
    /// 是否请求完成
    /// </summary>
    private bool isWancheng;
    /// <summary>
    /// 请求方式
    /// 1是Post
    /// 0是Get
    /// </summary>
    private int method = 1;
    /// <summary>
    /// 发送post请求
    /// </summary>
    public IEnumerator SendMsg(Action action = null)
    {
        // The request is disposed when the coroutine ends, including when it stops early.
        Debug.Log("请求地址：" + url);
        using UnityWebRequest request = new UnityWebRequest(url, method == 1 ? "POST" : "GET");
        // Null or empty content attaches no upload handler, so the request is sent without a body.
        if (content != "" && content != null)
        {
            //创建转码
            byte[] postBytes = Encoding.UTF8.GetBytes(content);
            //添加内容到请求中
            request.uploadHandler = new UploadHandlerRaw(postBytes);
        }
        //设置请求头
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        request.SetRequestHeader("Authorization", token);
        //获取返回值
        request.downloadHandler = new DownloadHandlerBuffer();
        //发送异步请求
        UnityWebRequestAsyncOperation ao = request.SendWebRequest();
        yield return ao;
        // An empty error string counts as success. On failure neither handler runs and the
        // completion flag stays false.
        if (string.IsNullOrEmpty(ao.webRequest.error))
        {
            Debug.Log("\n请求地址：" + url + "\ns网络请求返回数据" + ao.webRequest.downloadHandler.text);
            try
            {
                // The handlers run before the flag is set. If OnCompleted or action throws, the
                // catch below only logs it and the flag is never set.
                incident?.OnCompleted?.Invoke(ao.webRequest.downloadHandler.text);
                action?.Invoke();
                isWancheng = true;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                Debug.Log("请求出错！！！！！！！！！！！！");
            }
        }
        else
        {
            Debug.Log("error receiving.");
        }
    }

    /// <summary>
    /// 发送Get头像请求
    /// </summary>
    public IEnumerator GetIcon(Action<Texture> action = null)
    {

        // An empty URL ends the coroutine at once without calling action.
        if (url == "")
            yield break;
        using UnityWebRequest request = new UnityWebRequest(url);
        DownloadHandlerTexture handlerTexture = new DownloadHandlerTexture();
        request.downloadHandler = handlerTexture;
        UnityWebRequestAsyncOperation ao = request.SendWebRequest();
        yield return ao;
        if (string.IsNullOrEmpty(ao.webRequest.error))
        {
            // The texture is read from the handler only after the download has finished.
            action?.Invoke(handlerTexture.texture);
        }
        else
        {
            Debug.Log("error receiving.");
        }
    }
    /// <summary>
    /// 是否完成这次Http请求
    /// </summary>
    public bool GetIsWancheng
    {
        get { return isWancheng; }
    }
}

/// <summary>
/// 请求验证
/// </summary>
public class WebRequestCert : CertificateHandler
{
    /// <summary>
    /// Returns whatever the base CertificateHandler decides and adds no rule of its own.
    /// </summary>
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return base.ValidateCertificate(certificateData);
    }
}
/// <summary>
/// 之后做的请求事件
/// </summary>
public class HttpIncident
{
    /// <summary>
    /// 完成之后
    /// </summary>
    public Action<string> OnCompleted;
}
