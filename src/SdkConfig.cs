/// <summary>
/// 初始化配置信息
/// </summary>
using UnityEngine;

/// <summary>
/// Holds the Java SdkConfig object made by Builder; Handle exposes it only to code in this
/// assembly.
/// </summary>
public class SdkConfig
{
    /// <summary>
    /// 构建器，用于配置app 信息
    /// </summary>
    public sealed class Builder
    {
        /// <summary>
        /// The Java-side builder; every setter calls the matching Java method on it and returns
        /// this wrapper, so calls can be chained.
        /// </summary>
        private AndroidJavaObject builder;

        /// <summary>
        /// 无参构造
        /// </summary>
        public Builder() { this.builder = new AndroidJavaObject("com.kwad.sdk.api.SdkConfig$Builder"); }

        /// <summary>
        /// 设置APPid
        /// </summary>
        /// <param name="codeId">取得应用APPID</param>
        public Builder AppId(string codeId)
        {
            // The result of the Java call is not used; the wrapper returns itself instead.
            this.builder.Call<AndroidJavaObject>("appId", new object[] { codeId });
            return this;
        }

        /// <summary>
        /// 设置是否debug
        /// </summary>
        public Builder SetDebug(bool Activity)
        {
            this.builder.Call<AndroidJavaObject>("debug", new object[] { Activity });
            return this;
        }

        /// <summary>
        ///构建SdkConfig完成信息
        /// </summary>
        public SdkConfig Build()
        {
            // Each Build call runs build on the Java builder's current state and wraps the result
            // in a new SdkConfig.
            return new SdkConfig(this.builder.Call<AndroidJavaObject>("build", new object[] { }));
        }
    }

    private AndroidJavaObject wna;

    internal SdkConfig(AndroidJavaObject wna)
    {
        this.wna = wna;
        Debug.Log("new 新对象完成");
    }

    internal AndroidJavaObject Handle { get { return this.wna; } }
}
