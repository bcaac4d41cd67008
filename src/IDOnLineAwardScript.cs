/*
 * One online-time reward cell: ID (1–4) selects the required play time in seconds, the label text
 * and the reward amount from GameManager.OnlineRewards. Start fills the cell's texts and shows the
 * claimed marker when ID is at or below the persisted claim count in OnLineTimeManagerScript. ID
 * must be set before Start runs, as OnLineGetButScript does right after instantiating the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class IDOnLineAwardScript : MonoBehaviour
{
    public int ID { get; set; }

    private int onlineTimeLenght;
    public int OnlineTimeLenght
    {
        get
        {
            // 0 marks an unfilled cache, so the value is computed on first read. An ID outside 1–4
            // leaves it at 0, and the switch runs again on every read. Example: ID 3 gives 20*60 =
            // 1200 seconds.
            if (onlineTimeLenght == 0)
            {
                switch (ID)
                {
                    case 1:
                        onlineTimeLenght = 2 * 60;
                        break;
                    case 2:
                        onlineTimeLenght = 10 * 60;
                        break;
                    case 3:
                        onlineTimeLenght = 20 * 60;
                        break;
                    case 4:
                        onlineTimeLenght = 30 * 60;
                        break;
                    default:
                        break;
                }

            }
            return onlineTimeLenght;
        }
    }

    private Text onlineTime;
    private Text awardNum;

    private GameObject accomplishAward;
    // Use this for initialization
    void Start()
    {
        onlineTime = transform.Find("ShowTimeText").GetComponent<Text>();
        awardNum = transform.Find("ShowRedPackgeImage/Text").GetComponent<Text>();
        accomplishAward = transform.Find("AccomplishGetImage").gameObject;
        // Each case reads OnlineRewards at index ID-1. The claimed marker shows once the claim
        // count reaches this ID; for example, a count of 2 marks cells 1 and 2.
        switch (ID)
        {
            case 1:
                if (ID <= OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    accomplishAward.SetActive(true);
                }
                onlineTime.text = "2分钟";
                awardNum.text = GameManager.OnlineRewards[0].ToString();
                break;
            case 2:
                if (ID <= OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    accomplishAward.SetActive(true);
                }
                onlineTime.text = "10分钟";
                awardNum.text = GameManager.OnlineRewards[1].ToString();
                break;
            case 3:
                if (ID <= OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    accomplishAward.SetActive(true);
                }
                onlineTime.text = "20分钟";
                awardNum.text = GameManager.OnlineRewards[2].ToString();
                break;
            case 4:
                if (ID <= OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    accomplishAward.SetActive(true);
                }
                onlineTime.text = "30分钟";
                awardNum.text = GameManager.OnlineRewards[3].ToString();
                break;
            default:
                break;
        }

    }

}
