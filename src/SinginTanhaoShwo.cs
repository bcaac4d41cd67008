/*
 * Each frame, turns the tanhao marker on when a check-in is due or an online-time award is ready,
 * and off otherwise.
 */
using UnityEngine;

public class SinginTanhaoShwo : MonoBehaviour
{

    public GameObject tanhao;

    // Update is called once per frame
    void Update()
    {


        if (SingManagerScript.SingInNumber == 0 || SingManagerScript.WeatherSinginDay())
        {
            if (SingManagerScript.SingInNumber < 7)
            {
                tanhao.SetActive(true);
            }
            else
            {
                tanhao.SetActive(false);

            }
        }
        else
        {
            tanhao.SetActive(false);
        }
        // Tiers 4 down to 1 need 1800, 1200, 600 and 120 online seconds, and any reached tier
        // above the claimed count keeps the marker on. Example: 700 seconds with 1 claimed makes
        // tier 2 ready.
        for (int i = 3; i >= 0; i--)
        {
            if (IDoRTime(i + 1) <= WEBTimeManagerScript.CurrentOnLineTime)
            {
                if (i + 1 > OnLineTimeManagerScript.OnLineGetAwardCount)
                {
                    tanhao.SetActive(true);

                    return;

                }
            }
        }
    }
    /// <summary>
    /// id对应的时间
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int IDoRTime(int id)
    {

        switch (id)
        {
            case 1:
                return 120;
            case 2:
                return 600;
            case 3:
                return 1200;
            case 4:
                return 1800;
        }
        return 0;
    }

}
