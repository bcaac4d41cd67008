/*
 * Lists withdrawal records fetched through HttpTool.WXQuery each time the panel opens. Rows are
 * pooled in queryList: rows are reused by index, new ones are instantiated only when the result is
 * longer than the pool, and leftover rows are hidden. The pool never shrinks, so it holds as many
 * rows as the longest result seen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RecordPanel : BaseUI
{
    public Button back;
    /// <summary>
    /// Row template. This field hides the inherited gameObject property, so inside this class
    /// gameObject means the template and not the panel's own object.
    /// </summary>
    public GameObject gameObject;
    public Transform parent;
    /// <summary>
    /// Pooled row objects; index i always shows the i-th record of the latest query.
    /// </summary>
    private List<GameObject> queryList=new List<GameObject>();
    public override string UIPrefabName => "";

    public override string UIDescribe => "";

    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(()=> { UnityDoDesSingle<UIManager>.Get.HideUI<RecordPanel>(); });
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<HttpTool>.Get.WXQuery(l =>
        {
            for (int i = 0; i < l.Count; i++)
            {
                // True only when the pool has fewer than i+1 rows, so a new row is created;
                // otherwise the existing row is reused.
                if (queryList.Count < i + 1)
                {
                    GameObject go = Instantiate(gameObject,parent);
                    // fee is divided by 100 for display, so a fee of 150 shows as 1.5.
                    go.transform.Find("jine").GetComponent<Text>().text = (l[i].fee* 0.01).ToString();
                    go.transform.Find("driqi").GetComponent<Text>().text ="到账日期："+ l[i].time_fmt;
                    go.transform.Find("sriqi").GetComponent<Text>().text = "申请日期：" + l[i].time_fmt;
                    queryList.Add(go);
                }
                else
                {
                    GameObject go = queryList[i];
                    // Reused rows may have been hidden by an earlier, shorter result, so they are
                    // reactivated.
                    go.SetActive(true);
                    go.transform.Find("jine").GetComponent<Text>().text =(l[i].fee * 0.01).ToString();
                    go.transform.Find("driqi").GetComponent<Text>().text = "到账日期：" + l[i].time_fmt;
                    go.transform.Find("sriqi").GetComponent<Text>().text = "申请日期：" + l[i].time_fmt;
                }
            }
            // With 5 pooled rows and 3 records, rows 3 and 4 are hidden.
            for (int i = l.Count; i < queryList.Count; i++)
            {
                queryList[i].SetActive(false);
            }
        });
    }
}
