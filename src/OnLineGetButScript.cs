/*
 * Manages the online-reward strip. Start instantiates four reward cells (IDs 1–4) under this
 * transform and hooks the sibling GetAwardOnLineBUT button. Every frame, that button is enabled
 * only when some cell's required time has passed and its ID is beyond the claimed count. Claiming
 * opens an AwardPanel for the next unclaimed reward. Its GetAction increments the persisted claim
 * count and rebuilds the cells so the claimed markers refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnLineGetButScript : MonoBehaviour
{

    private List<GameObject> showAward;
    private Transform getAwardBut;

    public OnLineGetButScript onLineGetButScript;
    // Use this for initialization
    private bool TEMP = true;
    void Start()
    {
        getAwardBut = transform.parent.Find("GetAwardOnLineBUT");
        getAwardBut.GetComponent<Button>().onClick.AddListener(GetAwardBut);
        CreatShowAwardUI();
    }

    void GetAwardBut()
    {
        Debug.Log("领取" + GameManager.OnlineRewards[PlayerPrefs.GetInt("OnLineAwardNumber")]);
        Debug.Log("领取" + PlayerPrefs.GetInt("OnLineAwardNumber"));
        // The reward index is the current claim count; for example, with 1 claimed it pays
        // OnlineRewards[1], the 10-minute reward.
        UIManager.Get.OpenUI<AwardPanel>(new AwardPanelData() { getEnmu=GetEnmu.Common,hbMoney= GameManager.OnlineRewards[OnLineTimeManagerScript.OnLineGetAwardCount], AdCommonFront = delegate
        {
            StatisticsManager.Get.SetEventId(StatisticsConfig.EventId.CheckinOnlineVideo);
        }, GetAction = delegate { OnLineTimeManagerScript.OnLineGetAwardCount++;CreatShowAwardUI(); }
        }, UILevel.Default);
    }
    void Update()
    {
        ButtonWeatherShow();

    }


    public void CreatShowAwardUI()
    {
        if (showAward != null)
        {
            for (int i = 0; i < showAward.Count; i++)
            {
                Destroy(showAward[i]);
            }
            showAward.Clear();
        }
        if (showAward == null)
        {
            showAward = new List<GameObject>();

        }
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("UI/SingInUI/GetOnLineAward"), transform);
            showAward.Add(go);
            go.GetComponent<IDOnLineAwardScript>().ID = i + 1;

        }
    }

    private void ButtonWeatherShow()
    {
        getAwardBut.GetComponent<Button>().enabled = false;
        getAwardBut.Find("BG").gameObject.SetActive(true);
        // The button starts disabled with its BG overlay shown. The first cell that is both
        // reached and unclaimed re-enables the button and hides the overlay.
        for (int i = showAward.Count - 1; i >= 0; i--)
        {
            IDOnLineAwardScript award = showAward[i].GetComponent<IDOnLineAwardScript>();

            if (award.OnlineTimeLenght <= WEBTimeManagerScript.CurrentOnLineTime && award.ID > OnLineTimeManagerScript.OnLineGetAwardCount)
            {
                getAwardBut.GetComponent<Button>().enabled = true;
                getAwardBut.Find("BG").gameObject.SetActive(false);
                return;

            }



        }
    }

}
