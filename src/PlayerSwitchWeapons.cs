/*
 * Rebuilds the player's stacked weapon sprites on two head anchors when GameDataManager signals a
 * weapon update, then tints every child sprite white.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSwitchWeapons : MonoBehaviour
{
    public GameObject[] head;
    private SpriteRenderer[] renderers;

    /// <summary>
    /// Re-queried on every access, so newly spawned weapons are included.
    /// </summary>
    private SpriteRenderer[] Renderers
    {
        get
        {
            renderers = transform.GetComponentsInChildren<SpriteRenderer>();
            return renderers;
        }
    }

    public void OneSwitchWeapons()
    {
        // Nulling the action first leaves EquipWeapons as its only handler, so repeated calls do
        // not stack subscriptions.
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction = null;
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction += EquipWeapons;
        UnityDoDesSingle<GameDataManager>.Get.HeroUpdateWeapon();     
    }

    public void EquipWeapons(float s,float e)
    {
        // Adds weapons s+1 through e, each 0.68 units above the last, on both anchors; for
        // example, s=1 and e=3 places two weapons at heights 0.68 and 1.36.
        for (float i = s+1; i <= e; i++)
        {
            GameObject go = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0f, head[0].transform);
            float a = 0.68f;
            go.transform.localPosition = new Vector3(0, a * (i-1), 0);  //设置位置
            go.SetActive(true);

            GameObject _go = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0f, head[1].transform);
            _go.transform.localPosition = new Vector3(0, a * (i - 1), 0);
            _go.SetActive(true);

            string path = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().GetCurrRole.weaponPath;


            // The sprite is loaded from Resources for each new weapon; a null path keeps the
            // pooled object's current sprite.
            if (path != null)
            {
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + path);
                _go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + path);
            }
        }
        SetColor(Color.white);
    }

    public void SetColor(Color color)
    {
        for (int i = 0; i < Renderers.Length; i++)
        {
            Renderers[i].color = color;
        }
    }
}
