/*
 * Fills one protect row: the name comes from protect config entry pos - 1, coloured by its
 * quality, and the first pos of the five stars are switched on.
 */
using UnityEngine;
using Games.GlobeDefine;
using Games.Vip;
using table;
using Games.LogicObj;

public class ItemProtects : MonoBehaviour
{

    private UILabel labName;
    private GameObject[] objStar = new GameObject[5];
    void InitConpent()
    {

        for (int i = 0; i < 5; i++)
        {
            objStar[i] = transform.FindChild("stars/star" + (i + 1).ToString()).gameObject;
        }
        labName = transform.FindChild("Lab_name").GetComponent<UILabel>();

    }

    public void SetData(int pos)
    {
        InitConpent();
        // pos is 1-based, so 0 or a value past the config length throws; stars beyond pos are not
        // switched off here.
        ProtectArticalInfo info = DataManager.Instance.protectConfig.ProGInfo.info[pos - 1];
        labName.text = DataManager.Instance.GetNameColor((byte)info.Quality) + DataManager.Instance.GetString(info.NameID);

        for (int i = 0; i < pos; i++)
        {
            objStar[i].SetActive(true);
        }
    }
}
