/*
 * Draws one day cell of a seven-day check-in board, where each instance has an ID from 1 to 7. In
 * Start it reads the stored check-in count once, highlights the cell for the next day to claim,
 * fills in its day label and award, and marks it done once the count reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SIngIDSetScript : MonoBehaviour
{
    public Text showDayNum;
    public Text award;
    public Sprite yellowBG;
    public Sprite greenBG;
    public Sprite sevenGreenBG;
    public int ID { get; set; }
    private Image huiGetSinginButton;
    private Transform accomplishASingIn;

    bool weatherRepetition;   //是否重置签到天数
    int singinNumber;
    private int maxSinginDay = 7;   //签到的最大天数

    void Start()
    {
        singinNumber = SingManagerScript.SingInNumber;

        accomplishASingIn = transform.Find("RedBackground/AccomplishSinginImage");

        SinginShow(weatherRepetition, maxSinginDay);
    }

    void SinginShow(bool singin,int daynum)
    {
        // With no claims yet there is no stored claim time to compare, so the date check is
        // skipped and only cell 1 is highlighted.
        if (singinNumber == 0)
        {
            if (ID == singinNumber + 1)
            {
                GetComponent<Image>().sprite = greenBG;
            }

        }
        else
        {
          
            if (SingManagerScript.WeatherSinginDay())
            {
                // weatherRepetition is never assigned in this class, so it stays false, and after
                // all seven claims on a new day the stored count becomes daynum + 1, which is 8.
                // The local singinNumber keeps the value read in Start, so this cell still draws
                // from the old count.
                if (singinNumber >= daynum)
                {
                    if (!singin)
                    {
                        SingManagerScript.SingInNumber = daynum + 1;
                    }
                    else
                    {
                        SingManagerScript.SingInNumber = 0;
                    }
                }

                // The cell right after the last claimed day is the one to claim now, and day 7
                // uses its own sprite. Example: a count of 3 on a new day highlights cell 4.
                if (ID == singinNumber + 1)
                {
                    if (ID == 7)
                    {
                        GetComponent<Image>().sprite = sevenGreenBG;
                    }
                    else
                    {
                        GetComponent<Image>().sprite = greenBG;

                    }

                }
            }


        }

        switch (ID)
        {
            case 1:
                showDayNum.text = "第一天";
                // The award list is zero-based, so day ID n shows entry n - 1. Cells with ID <=
                // count get the done marker. An ID outside 1 to 7 matches no case and keeps its
                // default text.
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 2:
                showDayNum.text = "第二天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 3:
                showDayNum.text = "第三天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 4:
                showDayNum.text = "第四天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 5:
                showDayNum.text = "第五天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 6:
                showDayNum.text = "第六天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
            case 7:
                showDayNum.text = "第七天";
                award.text = "" + GameManager.SingInAward[ID - 1];
                if (ID <= singinNumber)
                {
                    accomplishASingIn.gameObject.SetActive(true);
                }
                break;
        }
    }
}
