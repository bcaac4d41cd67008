/*
 * Player profile panel showing gold, red-packet balance, name and avatar, with withdraw and record
 * buttons gated on GameManager.IsHaveWifi. Opening with MyPanelData.isOne true reparents the
 * withdraw button under the shou object to single it out. Any other open, or pressing the button,
 * puts it back under the parent captured in Init. The isOne value is forwarded to WithdrawPanel on
 * withdraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPanelData : BaseUIData
{
    public bool isOne;
}
public class MyPanel : BaseUI
{
    public Text hb;
    public Text glod;
    public Text name;
    public InputField code;

    public Button TiXian;
    public Button record;
    public GameObject shou;
    public RawImage icon;
    Transform tixianParant;
    public override string UIPrefabName => nameof(MyPanel);

    public override string UIDescribe => string.Empty;
    public override void Init()
    {
        base.Init();
        // The button's original parent is saved so it can be restored after being moved under
        // shou.
        tixianParant = TiXian.transform.parent;
        UnityDoDesSingle<GameDataManager>.Get.GlodUpdateAction += (int g) =>
        {
            glod.text = g.ToString();
        };
        UnityDoDesSingle<GameDataManager>.Get.HbMoneyUpdateAction += (int g) =>
        {
            hb.text = g.ToString();
        };

        UnityDoDesSingle<GameDataManager>.Get.AddGlod(0);
        UnityDoDesSingle<GameDataManager>.Get.AddHb(0);

        TiXian.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>(new WithdrawPanelData()
                {
                    isOne = isone
                });
                shou.SetActive(false);
                // Restores the original parent if the button was moved under shou.
                if(TiXian.transform.parent!= tixianParant)
                {
                    TiXian.transform.SetParent(tixianParant);
                }
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });
        record.onClick.AddListener(() =>
        {
            if (GameManager.IsHaveWifi)
            {
                UnityDoDesSingle<UIManager>.Get.OpenUI<RecordPanel>();
            }
            else
            {
                Tooltip.ShowTooltip("此功能暂未开启");

            }
        });

        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (string s, Texture t) => { name.text = s; icon.texture = t; };
        name.text = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxName;
    }
    bool isone;
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        isone = false;
        icon.texture = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
        // Without data the highlight is cleared and isone stays false.
        if (data!=null)
        {
            MyPanelData myPanelData = data as MyPanelData;

            if (myPanelData.isOne)
            {
                shou.SetActive(true);
                TiXian.transform.SetParent(shou.transform);
                // Places the button first among shou's children.
                TiXian.transform.SetAsFirstSibling();
            }
            else
            {
                shou.SetActive(false);
                if (TiXian.transform.parent != tixianParant)
                {
                    TiXian.transform.SetParent(tixianParant);
                }
            }
            // Kept so the withdraw click forwards it to WithdrawPanel.
            isone = myPanelData.isOne;
        }
        else
        {
            shou.SetActive(false);
            if (TiXian.transform.parent != tixianParant)
            {
                TiXian.transform.SetParent(tixianParant);
            }
        }
       
    }

    public override void Hide()
    {
        base.Hide();
    }

}
