/*
 * Fills a progress bar each frame with the shared online time measured against a 30-minute cap.
 * Example: 900 seconds gives a fill of 0.5. At zero, or past 1800 seconds, the fill is left
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnLinePackgeScript : MonoBehaviour
{
    private int maxOnLineTiem;
    private Image progress_Image;
    // Use this for initialization
    void Start()
    {
        maxOnLineTiem = (30 * 60);

        progress_Image = transform.Find("OnLineTimeProgresssBGImage/Progress").GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (WEBTimeManagerScript.CurrentOnLineTime != 0)
        {
            if (WEBTimeManagerScript.CurrentOnLineTime <= maxOnLineTiem)
            {
                float fill = (1.0f / maxOnLineTiem) * WEBTimeManagerScript.CurrentOnLineTime;
                if (fill > 1)
                {
                    fill = 1;
                }
                progress_Image.fillAmount = fill;
            }
        }
    }
}
