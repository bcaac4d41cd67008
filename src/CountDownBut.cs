/*
 * A button that runs ClickAction once, then stays disabled while downTime_tete shows the time left
 * until intervalTime seconds have passed. targetTime is the only state: DateTime.MinValue means
 * idle, and any other value is the moment the cooldown ends. Update derives the button and text
 * state from it every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDownBut : MonoBehaviour
{
    public float intervalTime;
    public System.Action ClickAction;
    public Text downTime_tete;

    DateTime targetTime = DateTime.MinValue;

    private void Awake()
    {
        //添加点击事件
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {
        // Clicks during a cooldown do nothing, because only Update puts targetTime back to
        // MinValue.
        if (targetTime == DateTime.MinValue)
        {
            ClickAction?.Invoke();
            //不可交互
            GetComponent<Button>().interactable = false;
            //启用倒计时文本 
            downTime_tete.gameObject.SetActive(true);
            //规定结束时间
            targetTime = DateTime.Now.AddSeconds(intervalTime);
        }
    }

    void Update()
    {
        if (targetTime != DateTime.MinValue)
        {
            // Wall-clock seconds left; the value can dip just below zero on the frame that ends
            // the cooldown.
            var time = (float)targetTime.Subtract(DateTime.Now).TotalSeconds;
            downTime_tete.text = Tool.TimeConversion(time);
            if (time <= 0)
            {
                //可交互
                GetComponent<Button>().interactable = true;
                //关闭文本
                downTime_tete.gameObject.SetActive(false);
                //结束时间
                targetTime = DateTime.MinValue;
            }
        }
        else
        {
            //关闭倒计时文本 
            downTime_tete.gameObject.SetActive(false);
            //可交互
            GetComponent<Button>().interactable = true;
        }
    }
}
