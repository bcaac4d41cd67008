/*
 * Shows an unlocked role's picture loaded from Resources/RoleImage by the path in
 * NewRoleData.role, and hides itself when IKnow is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
public class NewRoleData : BaseUIData
{
    public Role role;
}

public class NewRolePanel : BaseUI
{
    public Button IKnow;
    public Image roleImage;
    public override void Init()
    {
        base.Init();
        // IKnow is optional; no listener is added if it is unassigned.
        IKnow?.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<NewRolePanel>();
        });
    }

    public override string UIPrefabName => "NewRolePanel";


    public override string UIDescribe => "解锁新人物提示页面 有新的减肥顾客";
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        NewRoleData n = data as NewRoleData;
        // Open expects NewRoleData; the sprite is then shown at its native size.
        roleImage.sprite = Resources.Load<Sprite>(@"RoleImage/" + n.role.newRolePath);
        roleImage.SetNativeSize();
    }
}
