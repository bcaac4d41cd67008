/*
 * Spawns a Bubble under the "UIRoot" object every intervalTime seconds, counted by a coroutine
 * that ticks once per second. Each spawn builds an image object from the first sprite, with its
 * own Canvas and raycaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleManager : MonoBehaviour
{

    /// <summary>
    /// Seconds between bubbles, counted in whole one-second ticks; 120 gives one bubble every two
    /// minutes.
    /// </summary>
    public int intervalTime = 120;
    public Sprite[] sprites;
    int currTime;
    void Start()
    {
        StartCoroutine(Generate());
    }

    System.Collections.IEnumerator Generate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            currTime++;
            if (currTime >= intervalTime)
            {
                Debug.LogWarning("出现气泡");
                currTime = 0;

                var obj = new GameObject();

                var img = obj.AddComponent<Image>();
                img.sprite = sprites[0];
                img.SetNativeSize();

                obj.AddComponent<CanvasRenderer>();
                //设置父物体
                obj.transform.SetParent(GameObject.Find("UIRoot").transform, false);
                obj.transform.SetAsLastSibling();
                //设置正常大小状态
                obj.transform.localScale = Vector3.one;

                obj.AddComponent<Bubble>();

                // An override-sorting Canvas at order 3 draws the bubble over sibling UI, and the
                // GraphicRaycaster lets its Button receive clicks.
                var c = obj.AddComponent<Canvas>();
                c.overrideSorting = true;
                c.sortingOrder = 3;
                obj.AddComponent<GraphicRaycaster>();
            }
        }
    }
}
