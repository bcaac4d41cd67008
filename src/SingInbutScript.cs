using ProjectMarsh;
using UnityEngine;
using UnityEngine.UI;

public class SingInbutScript : MonoBehaviour
{
    Button getSinginAward;
    int singinNumber;
    public CreatSingInScript creatSingInScript;
    // Start is called before the first frame update
    void Start()
    {
        // This path only resolves once the check-in canvas has been instantiated as
        // "SinginCanvas(Clone)".
        getSinginAward = GameObject.Find("SinginCanvas(Clone)/SinginBGImage/GetSingINAwardBUT").GetComponent<Button>();
        getSinginAward.onClick.AddListener(SinginButton);
        singinNumber = SingManagerScript.SingInNumber;
        // The button stays usable only when nothing has been claimed yet or a new day has started,
        // and fewer than 7 days are claimed. Otherwise it is disabled.
        if (singinNumber == 0 || SingManagerScript.WeatherSinginDay())
        {
            if (SingManagerScript.SingInNumber < 7)
            {
                transform.Find("Image").gameObject.SetActive(false);
                return;
            }
        }
        getSinginAward.enabled = false;
    }

    private void SinginButton()
    {

        Debug.Log("领取");
        Debug.Log(singinNumber + "-=------------" + GameManager.SingInAward[singinNumber]);


        UIManager.Get.OpenUI<AwardPanel>(new AwardPanelData()
        {
            getEnmu = GetEnmu.Common,
            hbMoney = GameManager.SingInAward[SingManagerScript.SingInNumber],
            AdCommonFront = () => {
                StatisticsManager.Get.SetEventId(StatisticsConfig.EventId.DailyCheckinVideo);
            },
            GetAction = () => {
                // The day count advances only when the award panel reports the reward as taken.
                // The stored count before this increment is the zero-based reward index, so 0
                // gives day 1's reward.
                // The claim time is stored only here, so a panel closed untaken leaves the day open.
                SingManagerScript.LastSingInTime = WEBTimeManagerScript.CurrentTime;
                SingManagerScript.SingInNumber++;
                transform.Find("Image").gameObject.SetActive(true);
                getSinginAward.enabled = false;
                creatSingInScript.CreatSinginNum();

                }
        });




    }





}
