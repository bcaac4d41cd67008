/*
 * Drives a swinging power meter. A slider bounces between 0 and maxPower while a needle turns with
 * it between minAngle and maxAngle, and arc strips mark the scoring zones. Init resets the meter,
 * AddPowerValue moves it one step per call, and Judge turns the stopped value into a multiplier.
 * The fixed zones split maxPower into 11 equal segments: the perfect zone is in the middle, with
 * lower multipliers pairing outward.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandArticlePower : MonoBehaviour
{
    public float speed=0.3f;
    public Text text;
    public Text maxPower_text;
    public Transform zhizhen;
    public RectTransform greengo;
    public RectTransform bluego;
    public RectTransform greenParant;
    public RectTransform blueParant;
    /// <summary>
    /// Paired zones left and right of centre, filled by SetFixedPower or Rand; Judge recomputes the
    /// same bands rather than reading these arrays.
    /// </summary>
    ArticleScope[] _1bei = new ArticleScope[2];
    ArticleScope[] _08bei = new ArticleScope[2];
    ArticleScope[] _06bei = new ArticleScope[2];
    ArticleScope[] _04bei = new ArticleScope[2];
    ArticleScope[] _02bei = new ArticleScope[2];
    ArticleScope blueScope;
    [SerializeField,Header("最大的力量")]
    public float maxPower=200;
    List<GameObject> stripList = new List<GameObject>();
    public float maxAngle;
    public float minAngle;
    RectTransform thisrectTransform;
    Slider slider;
    void Start()
    {

    }

    /// <summary>
    /// Must run before AddPowerValue or Judge, which use the slider cached here; the slider starts
    /// at 1 and the needle at minAngle.
    /// </summary>
    public void Init(bool isRestPwoerNum=true)
    {
        thisrectTransform = GetComponent<RectTransform>();
        slider = GetComponent<Slider>();
        currSpeed = speed;
        if (isRestPwoerNum)
        {
            foreach (var item in stripList)
            {
                Destroy(item);
            }
            stripList.Clear();
            SetFixedPower();
            maxPower_text.text = maxPower.ToString();
        }

        slider.maxValue = maxPower;
        slider.value = 1;
        zhizhen.rotation = Quaternion.Euler(0, 0, minAngle);
    }

    float currSpeed;

    /// <summary>
    /// Step multiplier: 1.5 while the value is strictly inside 30%–70% of maxPower, otherwise 1.
    /// </summary>
    float Jspeed()
    {
        if (slider.value > maxPower *0.3f && slider.value < maxPower *0.7f)
        {
            return 1.5f;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// 增加力量值
    /// </summary>
    public float AddPowerValue()
    {
        // Example with maxPower 200 and speed 0.3: 1 → 61 → 151 (a boosted step of 90) → 211,
        // which the slider clamps to 200 and which flips the direction. The return path goes 140,
        // 80, then −10, which clamps to 0 and flips again.
        slider.value += maxPower * currSpeed * Jspeed();
        if (slider.value == slider.maxValue|| slider.value==0)
            currSpeed = -currSpeed;
        zhizhen.rotation = Quaternion.Euler(0, 0, ComputingAngle(slider.value, maxPower));

        return Mathf.RoundToInt(slider.value);
    }
    /// <summary>
    /// 设置固定位置
    /// </summary>
    void SetFixedPower()
    {
        // With maxPower 220 each segment is 20: blue 100–120, then 80–100 and 120–140, and so on
        // out to 0–20 and 200–220.
        float segmentationmax = maxPower / 11;
        //蓝绿色
        blueScope.startScope = segmentationmax * 5;
        blueScope.endScope = segmentationmax * 6;

        _1bei[0].startScope = segmentationmax * 4;
        _1bei[0].endScope = segmentationmax * 5;

        _1bei[1].startScope = segmentationmax * 6;
        _1bei[1].endScope = segmentationmax * 7;
        //0.8倍
        _08bei[0].startScope = segmentationmax * 3;
        _08bei[0].endScope = segmentationmax * 4;

        _08bei[1].startScope = segmentationmax * 7;
        _08bei[1].endScope = segmentationmax * 8;
        //0.6
        _06bei[0].startScope = segmentationmax * 2;
        _06bei[0].endScope = segmentationmax * 3;

        _06bei[1].startScope = segmentationmax * 8;
        _06bei[1].endScope = segmentationmax * 9;
        _04bei[0].startScope = segmentationmax * 1;
        _04bei[0].endScope = segmentationmax * 2;

        _04bei[1].startScope = segmentationmax * 9;
        _04bei[1].endScope = segmentationmax * 10;
        _02bei[0].startScope = segmentationmax * 0;
        _02bei[0].endScope = segmentationmax * 1;

        _02bei[1].startScope = segmentationmax * 10;
        _02bei[1].endScope = segmentationmax * 11;
    }

    /// <summary>
    /// Random layout: a blue band 3–6% of maxPower wide starting in the upper half, and green bands
    /// 4–10% wide starting in the upper third; widths are truncated to whole numbers.
    /// </summary>
    void Rand()
    {
        float a = Random.Range(0.03f, 0.06f);
        blueScope.startScope = Random.Range(maxPower / 2, maxPower - (int)(maxPower * a));
        blueScope.endScope = blueScope.startScope + (int)(maxPower * a);
        Debug.Log(string.Format("蓝色------开始-----{0}结束--------{1}", blueScope.startScope, blueScope.endScope));
        for (int i = 0; i < _1bei.Length; i++)
        {
            float b = Random.Range(0.04f, 0.1f);
            _1bei[i].startScope = Random.Range(maxPower / 1.5f, maxPower - (int)(maxPower * b));
            _1bei[i].endScope = _1bei[i].startScope + (int)(maxPower * b);
            Debug.Log(string.Format("绿色-------开始-----{0}结束--------{1}", _1bei[i].startScope, _1bei[i].endScope));
        }
    }

    public void SetArticlePower(ArticleScope blueScope, params ArticleScope[] greenScopes)
    {
        Generate(bluego, blueParant, blueScope);
        Generate(greengo, greenParant, greenScopes);
    }

    /// <summary>
    /// Hides the template, clones it once per scope under the parent, and records each clone in
    /// stripList so that Init can destroy it.
    /// </summary>
    void Generate(Transform go, Transform parant, params ArticleScope[] Scopes)
    {
        go.gameObject.SetActive(false);
        for (int i = 0; i < Scopes.Length; i++)
        {
            var scope = Scopes[i];
            var strip = Instantiate(go, parant);
            stripList.Add(strip.gameObject);
            strip.gameObject.SetActive(true);
            var rectgo = strip.GetComponent<RectTransform>();
            NewSetPointSize(scope, rectgo);
        }
    }

    /// <summary>
    /// Linear layout that maps start and end onto this rect's width centred at 0; for example,
    /// width 400, maxPower 200 and start 100 give x 0, tweened in from the left edge.
    /// </summary>
    void SetPointSize(ArticleScope resscope, RectTransform rectgo)//设置大小和位置
    {
        float startx;
        startx = thisrectTransform.sizeDelta.x * (resscope.startScope / maxPower) - thisrectTransform.sizeDelta.x / 2;
        rectgo.localPosition = new Vector2(-thisrectTransform.sizeDelta.x / 2, 0);
        rectgo.DOLocalMoveX(startx, 0.3f).SetEase(Ease.InOutCirc);
        float endx;
        endx = thisrectTransform.sizeDelta.x * (resscope.endScope / maxPower) - thisrectTransform.sizeDelta.x / 2;
        rectgo.sizeDelta = new Vector2(endx - startx, rectgo.sizeDelta.y);
    }

    void NewSetPointSize(ArticleScope resscope, RectTransform rectgo)//设置大小和位置
    {
        // The arc fill is the zone's share of maxPower times 0.333, and the strip turns to the
        // start's angle; for example, a width of 20 out of 220 gives a fill of about 0.030.
        double a = (double)(resscope.endScope - resscope.startScope) / (double)maxPower;

        double b = 0.333 * a;
        rectgo.GetChild(0).GetComponent<Image>().fillAmount = (float)b;
        float num = resscope.startScope / maxPower;
        float c = minAngle + (maxAngle - minAngle) * num;
        rectgo.DORotate(new Vector3(0, 0, c), 1f);
    }

    public float GetMaxPower()
    {
        return maxPower;
    }
    public float Judge(out int Power)
    {
        return Judge(slider.value, out Power);
    }

    /// <summary>
    /// The blue check uses the raw value and the blueScope field, not the scope passed to
    /// SetArticlePower; the other bands are tested with the rounded power.
    /// </summary>
    float Judge(float price, out int power)
    {
        power = Mathf.RoundToInt(price);
        if (blueScope.Contain(price))
        {
            Debug.Log("完美");
            return 1.2f;
        }
        Debug.LogWarning("能量" + power);
        float segmentationmax = maxPower / 11;
        // With s = maxPower/11, band i covers [(i−1)s, i·s] and its mirror [(11−i)s, (12−i)s]. The
        // multiplier runs from 1.1 at i=5 down to 0.7 at i=1, and a value in no band returns 0.
        // Example: maxPower 220 and power 130 fall in 120–140, which returns 1.1.
        for (int i = 5; i >= 1; i--)
        {
            ArticleScope score = new ArticleScope(segmentationmax * (i - 1), segmentationmax * i);
            ArticleScope score1 = new ArticleScope(segmentationmax * (5 + ((5-i+1))), segmentationmax * (5 + ((5 - i + 2))));
            if (score.Contain(power)|| score1.Contain(power))
            {
                if (i == 5)
                {
                    return 1.1f;
                }
                else if (i == 4)
                {
                    return 1.0f;
                }
                else if (i == 3)
                {
                    return 0.9f;
                }
                else if (i == 2)
                {
                    return 0.8f;
                }
                else if (i == 1)
                {
                    return  0.7f;
                }
            }
        }
        return 0;
    }   




    /// <summary>
    /// Linear map of num/max onto the needle's arc; for example, minAngle 90, maxAngle −90 and half
    /// power give 0.
    /// </summary>
    float ComputingAngle(float num, float max)//计算角度
    {
        float angle = num / max;
        float proe = maxAngle - minAngle;
        return minAngle + proe * angle;
    }

    /// <summary>
    /// 加速
    /// </summary>
    /// <param name="from">初始值</param>
    /// <param name="to">结尾值</param>
    /// <param name="i">增量</param>
    /// <returns></returns>
    float AcceleratedSpeed(float from, float to, float i)
    {
        // Adds i only while from is below to and does not clamp, so from 0.9, to 1 and i 0.2
        // return 1.1.
        if (from < to)
            return from += i;
        else
            return to;
    }

}
