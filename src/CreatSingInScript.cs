/*
 * Builds the sign-in grid under this transform on Start: six day cells in two rows of three, then
 * one seventh-day cell, each tagged with its day number. Calling CreatSinginNum again first
 * destroys the cells from the previous build, so the grid never doubles up.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatSingInScript : MonoBehaviour
{
    public GameObject SingIn;//签到预制体1-6天
    public GameObject SingInSeven;//7天签到预制体
    private int count = 0;
    private List<GameObject> singin_ListArr;
    // Use this for initialization
    void Start()
    {
        CreatSinginNum();
    }

    /// <summary>
    /// 创建签到预制体
    /// </summary>
    public void CreatSinginNum()
    {
        if (singin_ListArr == null)
        {
            singin_ListArr = new List<GameObject>();
        }
        else
        {
            for (int i = 0; i < singin_ListArr.Count; i++)
            {
                Destroy(singin_ListArr[i]);
            }
            singin_ListArr.Clear();
        }
        // Cells step 182 units across and 170 down from (76, -76); for example, i=1 and j=2 gives
        // (440, -246).
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                count++;
                GameObject singin = Instantiate(SingIn, transform);
                singin.transform.localPosition = new Vector3(76 + j * 182, -76 - i * 170, 0);
                singin.GetComponent<SIngIDSetScript>().ID = count;
                singin_ListArr.Add(singin);

                // count reaches 6 only on the last cell, so the day-7 cell is placed once and
                // count returns to 0 for the next rebuild.
                if (count >= 6)
                {
                    GameObject singin7 = Instantiate(SingInSeven, transform);
                    singin7.transform.localPosition = new Vector3(260, -412, 0);
                    singin_ListArr.Add(singin7);
                    singin7.transform.GetComponent<SIngIDSetScript>().ID = 7;
                    count = 0;
                }
            }
        }
    }
}
