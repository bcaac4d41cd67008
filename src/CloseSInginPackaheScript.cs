/*
 * Hooks the Button on this object so that a click destroys its parent GameObject, which removes
 * the whole panel holding the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseSInginPackaheScript : MonoBehaviour
{
    private Button closeSinginPackage_But;
    // Use this for initialization
    void Start()
    {
        closeSinginPackage_But = transform.GetComponent<Button>();
        closeSinginPackage_But.onClick.AddListener(CloseSin);
    }

    void CloseSin()
    {
        Destroy(transform.parent.gameObject);
    }
}
