/*
 * Wraps the com.wannuosili.sdk ad slot. Builder forwards the slot id, orientation, user id and
 * media extra to the Java builder, and Build wraps the resulting Java object, whose Handle is
 * visible only inside this assembly.
 */
using UnityEngine;

public class WNAdSlot
{
    /// <summary> ad请求广告参数,设置广告位id
    /// 构建器，用于配置adsot相关信息
    /// </summary>
    public sealed class Builder
    {
        /// <summary>
        /// The Java WNAdSlot$Builder; each setter calls it, discards the Java return value and
        /// returns this wrapper for chaining.
        /// </summary>
        private AndroidJavaObject builder;

        /// <summary>
        /// 初始化构建对象
        /// </summary>
        public Builder() { this.builder = new AndroidJavaObject("com.wannuosili.sdk.WNAdSlot$Builder"); }

        /// <summary>
        /// 设置广告位ID
        /// </summary>
        public Builder SetSlotId(string codeId)
        {
            this.builder.Call<AndroidJavaObject>("setSlotId", new object[] { codeId });
            return this;
        }

		/// <summary>
        /// 设置方向 ,仅支持Sdk.Orientation.VERTICAL 和 Sdk.Orientation.HORIZONTAL
        /// </summary>
        public Builder SetOrientation(int Activity)
        {
            // The int is handed to Java setOrientation unchanged, with no check on this side.
            this.builder.Call<AndroidJavaObject>("setOrientation", new object[] { Activity });
            return this;
        }

		/// <summary>
        /// 设置用户ID
        /// </summary>
        public Builder SetUserId(string userId)
        {
            this.builder.Call<AndroidJavaObject>("setUserId", new object[] { userId });
            return this;
        }

        /// <param name="mediaExtra">设置媒体扩展字段</param>
        public Builder SetMediaExtra(string mediaExtra)
        {
            this.builder.Call<AndroidJavaObject>("setMediaExtra", new object[] { mediaExtra });
            return this;
        }


        /// <summary>
        ///构建完成 
        /// </summary>
        public WNAdSlot Build()
        {
            // Each call builds from the Java builder's current state and wraps the result in a new
            // WNAdSlot.
            return new WNAdSlot(this.builder.Call<AndroidJavaObject>("build", new object[] { }));
        }

    }

    private AndroidJavaObject wna;
    /// <summary>
    /// Stores the built Java slot as given; Handle returns this same object.
    /// </summary>
    internal WNAdSlot(AndroidJavaObject wna) { this.wna = wna;}

    internal AndroidJavaObject Handle { get { return this.wna; } }
}
