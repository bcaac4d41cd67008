/// <summary>
/// 应用信息,传入安卓端demo 在android_config.xml
/// </summary>
using UnityEngine;

/// <summary>
/// Holds the Java WNAdConfig produced by its Builder; the internal constructor and Handle keep that
/// Java object inside this assembly.
/// </summary>
public sealed class WNAdConfig
{
    /// <summary>
    /// 构建器，用于配置app相关信息
    /// </summary>
    public sealed class Builder
    {
        /// <summary>
        /// The Java WNAdConfig$Builder that every setter below calls.
        /// </summary>
        private AndroidJavaObject builder;

        /// <summary>
        /// 初始化变量,创建build对象
        /// </summary>
        public Builder() {
            this.builder = new AndroidJavaObject("com.wannuosili.sdk.WNAdConfig$Builder");
            Debug.Log("new 新对象");
        }

        /// <param name="codeId">设置app id</param>
        public Builder SetAppId(string codeId)
        {
            // Like the other setters, this calls the Java builder, ignores its return value and
            // returns this wrapper for chaining.
            this.builder.Call<AndroidJavaObject>("setAppId", new object[] { codeId });
            Debug.Log("设置id");
            return this;
        }

		/// <summary>
        /// Activity Context
        /// </summary>
        /// <param name="Activity">设置 context</param>
        public Builder SetContext(AndroidJavaObject Activity)
        {
            // The Activity object is passed through unchanged as the Java context.
            this.builder.Call<AndroidJavaObject>("setContext", new object[] { Activity });
            return this;
        }

        /// <summary>
        ///构建配置完成信息
        /// </summary>
        public WNAdConfig Build()
        {
            // Builds from the values set so far and wraps the Java result in a new WNAdConfig.
            return new WNAdConfig(this.builder.Call<AndroidJavaObject>("build", new object[] { }));
        }
    }

    private AndroidJavaObject wna;
    internal WNAdConfig(AndroidJavaObject wna) {
        this.wna = wna;
        Debug.Log("new 新对象完成");
    }

    internal AndroidJavaObject Handle { get { return this.wna; } }
}
