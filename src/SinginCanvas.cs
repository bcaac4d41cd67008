/*
 * A panel whose only behaviour is a back button that hides it, wired once in Init.
 */
using UnityEngine;
using UnityEngine.UI;
public class SinginCanvas : BaseUI
{
    public Button back;
    public override string UIPrefabName => "";

    public override string UIDescribe => "";

    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(()=> {
            UnityDoDesSingle<UIManager>.Get.HideUI<SinginCanvas>();
        });
    }
}
