/*
 * Hooks the Button on this object so that a click asks the referenced turntable controller to
 * close, which it refuses while a spin is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseLuckyTruntableScript : MonoBehaviour
{
    private Button closeLuckyTruntable_BUT;
    public LuckyTruntableControllerScript LuckTurntableCanvas;

    // Use this for initialization
    void Start()
    {
        closeLuckyTruntable_BUT = transform.GetComponent<Button>();
        closeLuckyTruntable_BUT.onClick.AddListener(CloseLuckyTruntable);
    }
    void CloseLuckyTruntable()
    {
        LuckTurntableCanvas.Close();
    }
}
