/*
 * Runs a chain of guide steps. FindGuideInfo indexes every GuideInfoCollect in the scene, inactive
 * ones included, by Guideid. StartGuideOver shows the mask and moves the chosen step onto it.
 * NextGuideOver restores that step and follows its nextId until it reaches an id not in the
 * dictionary, which hides the mask and ends the guide.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : UnityDoDesSingle<GuideManager>
{
    //遮罩的父物体
    Transform mask;
    Transform Mask
    {
        get
        {
            if (mask == null)
            {
                // Found by the "Mask" tag on first use and hidden at once, so the mask stays off
                // until a step starts.
                mask = GameObject.FindGameObjectWithTag("Mask").transform;
                mask.gameObject.SetActive(false);
            }
            return mask;
        }
    }

    public int GetcurrGuideId()
    {
        return currGuideId;
    }

    public Dictionary<int, GuideInfoCollect> GuideInfoDic = new Dictionary<int, GuideInfoCollect>();
    void EnableGuide() {
        //启用引导=>保证各子物体的设置信息
        NextGuideOver();
    }

    public void FindGuideInfo()
    {
        var arrAll = FindObjectsOfType<GuideInfoCollect>( true);
        foreach (var item in arrAll)
        {
            // Dictionary.Add throws on a repeated Guideid, so calling this twice without clearing
            // the dictionary throws.
            GuideInfoDic.Add(item.Guideid, item);
        }
        Mask.gameObject.SetActive(false);
    }

    /// <summary>
    /// 引导UI是否已经加载启用，防止在UI加载没有启用时启用引导产生中途
    /// </summary>
    public bool IBeStart = false;

    //当前引导 ID
    int currGuideId;
    GuideInfoCollect currGuideInfoCollect;



    #region 启动引导
    /// <summary>
    /// 第一个引导
    /// </summary>
    public void StartGuideOver(int id)
    {
        // An id that FindGuideInfo did not index makes this return without showing anything.
        if (!GuideInfoDic.TryGetValue(id, out currGuideInfoCollect))
        {
            return;
        }
        currGuideId = id;
        Mask.gameObject.SetActive(true);
        currGuideInfoCollect.SetToMask(Mask);
        IBeStart = true;
    }
    /// <summary>
    /// 正在进行引导
    /// </summary>
    public void NextGuideOver()
    {
        if (currGuideInfoCollect == null)
        {
            return;
        }
        currGuideInfoCollect.SetOut();
        int nextId = currGuideInfoCollect.nextId;
        // Cleared before moving on, so a call after the last step returns early instead of
        // restoring that step again.
        currGuideInfoCollect = null;
        if (GuideInfoDic.ContainsKey(nextId))
        {
            StartGuideOver(nextId);
        }
        else
        {
            //引导结束
            Mask.gameObject.SetActive(false);
            IBeStart = false;
        }
    }
    #endregion

    public void StopGuideOver()
    {
        Mask.gameObject.SetActive(false);
    }
}

public enum GuideEnum { 
    /// <summary>
    /// 分享
    /// </summary>
    share,
    /// <summary>
    /// 签到
    /// </summary>
    active1,
    /// <summary>
    /// 每日红包
    /// </summary>
    active2,
    /// <summary>
    /// 兑换
    /// </summary>
    active3,
    /// <summary>
    /// 前往浏览
    /// </summary>
    active4,
    /// <summary>
    /// 常规任务
    /// </summary>
    active5,
    /// <summary>
    /// 提现
    /// </summary>
    withdraw_deposit,
}
