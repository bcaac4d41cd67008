/*
 * Shows one upgrade row and turns clicks into Upgrad(bool) calls. The argument is true when the
 * upgrade is to be paid by an ad and false when it is paid with gold. RefreshState sets the icon,
 * cost label and button from UpgradeEnum and records whether gold is short. The one-time ad option
 * is stored per upEnum in PlayerPrefs so it persists across sessions.
 */
using UnityEngine.UI;
using UnityEngine;

public class UpgradePlane : MonoBehaviour
{
    public Text level_text;
    public Text num_text;
    public Text cost_text;
    public Button up_button;
    public Sprite[] sprites;
    public Image icon;
    public int upEnum;
    public GameObject shou;
    public GameObject ke;
    private bool isNoGold;
    public System.Action<bool> Upgrad;
    /// <summary>
    /// Stored inverted: 0, the default, means an ad upgrade is available and 1 means it has been
    /// used.
    /// </summary>
    private bool isAdsUp
    {
        get
        {
            if (PlayerPrefs.GetInt(string.Format("IsadsUp{0}", upEnum), 0) != 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(string.Format("IsadsUp{0}", upEnum), value == true ? 0 : 1);
        }
    }

    void Start()
    {
        // A false argument means a gold upgrade, which makes the ad option available again.
        Upgrad += (b) => {
            if (!b)
            {
                isAdsUp =true;
            }
        };
        up_button.onClick.AddListener(() => {
            // Worked case: with no gold and the ad available, the flag is stored as used and
            // Upgrad receives true. With enough gold, Upgrad receives false and the handler above
            // restores the ad option.
            if (isNoGold&&isAdsUp)
            {
                isAdsUp = !isAdsUp;
            }
            Upgrad?.Invoke(isNoGold&&!isAdsUp);
            if (UnityDoDesSingle<GuideManager>.Get.IBeStart)
            {
                UnityDoDesSingle<GuideManager>.Get.NextGuideOver();
                Debug.Log("下一个");
            }
        });
    }


    public void UpdateView(float l, float n, string cost)
    {
        level_text.text = string.Format("（{0}级）", l);
        num_text.text = string.Format("{0}", n);
        cost_text.text = cost ?? "";
    }
    public void RefreshState(UpgradeEnum upgradeEnum)
    {
        // Both markers are hidden first and re-shown only by the goldUp case.
        if (shou!=null)
        {
            shou.SetActive(false);
        }
        if (ke != null)
        {
            ke.SetActive(false);
        }
        switch (upgradeEnum)
        {
            case UpgradeEnum.unable:
                isNoGold = true;
                // sprites needs at least three entries. Index 2 is the used-ad state with the
                // button disabled, index 1 the ad-available state, and index 0 the gold state.
                if (!isAdsUp)
                {
                    icon.sprite = sprites[2];
                    cost_text.gameObject.SetActive(true);
                    up_button.interactable = false;
                }
                else
                {
                    icon.sprite = sprites[1];
                    cost_text.gameObject.SetActive(true);
                    cost_text.gameObject.SetActive(false);
                    up_button.interactable = true;
                }
       
                break;
            case UpgradeEnum.goldUp:
                // The hand hint appears only while LevelGrade is 30 or lower.
                if (UnityDoDesSingle<GameDataManager>.Get.GameDataModel.LevelGrade<=30&&shou != null)
                {
                    shou.SetActive(true);
                }
                if (ke != null)
                {
                    ke.SetActive(true);
                }
                isNoGold = false;
                icon.sprite = sprites[0];
                cost_text.gameObject.SetActive(true);
                up_button.interactable = true;
                break;
            default:
                break;
        }
    }
}
public enum UpgradeEnum
{
    unable,
    goldUp
}
