/*
 * Marks a UI object as one step of a guide, holding its own id and the next step's id. SetToMask
 * records the object's parent and sibling index, then moves it under the mask transform as its
 * first child. SetOut restores the recorded parent and index. Steps whose maskEnum is Tooltip are
 * never moved.
 */
using UnityEngine;

public class GuideInfoCollect : MonoBehaviour
{
    //引导 ID
    public int Guideid;
    //下一步引导
    public int nextId;
    [Header("默认手指处于右边")]
    public Sprite tootip;
    //遮罩时的层级
    public MaskEnum maskEnum;

    //是否互斥
    public bool IsSide;

    Transform parant;
    int SiblingIndex;

    public void SetToMask(Transform mask)
    {
        if (maskEnum == MaskEnum.Tooltip)
        {
            return;
        }

        //记录初始父物体和位置
        parant = transform.parent;
        SiblingIndex = transform.GetSiblingIndex();


        //获取位置信息
        Vector3 pos = transform.TransformPoint(transform.localPosition);
        //将父物体改变该物体层级在下方
        transform.SetParent(mask, false);
        //将改变过父物体的物体调整到原先的位置和层级
        transform.localPosition = transform.InverseTransformPoint(pos);
        transform.SetAsFirstSibling();
    }

    public void SetOut()
    {
        if (maskEnum == MaskEnum.Tooltip)
        {
            return;
        }
        transform.parent = parant;
        transform.SetSiblingIndex(SiblingIndex);
    }
}

/// <summary>
/// 遮罩的层级，在引导图片的下方，遮罩提示，在两个物体之间
/// </summary>
public enum MaskEnum
{
    Tooltip,//提示
    UnderHand,//手
}
