/*
 * A floating reward bubble. On Start it draws an award amount and kind, then drifts from below the
 * screen to above it over 30 seconds. It destroys itself when that move ends, or when the award
 * panel opened by a click runs its GetAction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{

    int HBMoney;
    GetEnmu enmu;

    void Start()
    {

        // Range(0, 1.1) can exceed 1. With BubbleProbability 0.8, the min award comes up 0.8/1.1
        // = 73% of the time.
        var a = UnityEngine.Random.Range(0f, 1.1f);
        HBMoney = a < GameManager.BubbleProbability ? GameManager.BubbleHBMinAward.Range() : GameManager.BubbleHBMaxAward.Range();
        // This uses the same draw as the amount: the min award pairs with value 0 of GetEnmu and
        // the max award with value 1.
        enmu = (GetEnmu)(a < GameManager.BubbleProbability ? 0 : 1);
        transform.position = new Vector3(UnityEngine.Random.Range(0, Screen.width), -100, 0);
        transform.DOMove(new Vector3(UnityEngine.Random.Range(0, Screen.width), Screen.height + 100, 0), 30).
            OnComplete(() =>
            {
                Destroy(gameObject);
            });

        Button bt = gameObject.AddComponent<Button>();
        bt.onClick.AddListener(() =>
        {
            UIManager.Get.OpenUI<AwardPanel>(new AwardPanelData()
            {
                hbMoney = HBMoney,
                getEnmu = enmu,
                GetAction = () =>
                {
                    Destroy(gameObject);
                }
            }, UILevel.Default);
        });
    }
}
