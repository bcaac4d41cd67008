/*
 * Wraps the com.kwad.sdk KsScene builder. The constructor creates the Java Builder with the given
 * id, PosId sets the id again and returns this for chaining, and Handle calls build on every read.
 */
using UnityEngine;

/// <summary>
/// 广告信息类，包括广告位。
/// </summary>
public class KsScene
{
    private AndroidJavaObject builder;
    private AndroidJavaClass loader => new AndroidJavaClass("com.kwad.sdk.api.loader.Loader");

    private AndroidJavaClass wna = new AndroidJavaClass("com.kwad.sdk.api.KsScene");

    internal KsScene(long REWARD_ID)
    {
        this.builder = new AndroidJavaObject("com.kwad.sdk.api.KsScene$Builder", new object[]
        {
                REWARD_ID
        });
    }

    internal AndroidJavaObject Handle
    {
        get
        {
            return this.builder.Call<AndroidJavaObject>("build");
        }
    }

    public KsScene PosId(long REWARD_ID)
    {
        this.builder.Call("posId", new object[] { REWARD_ID });
        return this;
    }
}
