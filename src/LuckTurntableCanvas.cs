/*
 * Opens the lucky-turntable panel and has its child LuckyTruntableControllerScript refresh the
 * awards on every open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckTurntableCanvas : BaseUI
{
    public override string UIPrefabName => nameof(LuckTurntableCanvas);

    public override string UIDescribe => string.Empty;

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        transform.GetComponentInChildren<LuckyTruntableControllerScript>().RefreshAward();
    }
}
