/*
 * While the object is pressed, shows the shared floating tooltip with an item's or a head frame's
 * localized name and description. InitGoods or InitHeadFrame binds the press handler only after a
 * successful table lookup, so a failed lookup leaves any earlier handler in place.
 */
using UnityEngine;

public class FloatGoodsItem : MonoBehaviour {

    public int item_id;
    DataItem itemInfo;
    DataHeadFrame frameInfo;

    void Awake()
    {
        // An id above 0 set in the inspector initialises the object on Awake. Otherwise the object
        // waits for an explicit InitGoods call.
        if (item_id > 0)
        {
            InitGoods(item_id);
        }
    }

    public void InitGoods(int id)
    {
        itemInfo = TableItem.Instance.GetData(id);
        if (itemInfo != null)
        {
            UIEventListener.Get(gameObject).onPress = OnPressItem;
        }
    }

    public void InitHeadFrame(int id, bool enable)
    {
        frameInfo = TableHeadFrame.Instance.GetData(id);
        if(frameInfo != null)
        {
            if(enable)
            {
                UIEventListener.Get(gameObject).onPress = OnPressFrame;
            }
            else
            {
                // Passing enable false unbinds the press handler, so pressing a head frame shows
                // no tooltip.
                UIEventListener.Get(gameObject).onPress = null;
            }
        }
    }

    /// <summary>
    /// On press, the tooltip text is filled in and the tooltip is shown 50 units above the touch
    /// point. On release, it is moved again and hidden, and its text is left unchanged.
    /// </summary>
    private void OnPressItem(GameObject go ,bool isPressed)
    {
        Transform pTF = SystemBasis<UIFactory>.Instance.Floattip.transform;
        if (isPressed)
        {
            pTF.Find("LB_Title").GetComponent<UILabel>().text = Util.GetLanguageStr(itemInfo.itemName_id);
            pTF.Find("LB_Des").GetComponent<UILabel>().text = Util.GetLanguageStr(itemInfo.des_id);
        }
        pTF.position = UICamera.lastWorldPosition;
        pTF.localPosition += Vector3.up * 50;
        pTF.gameObject.SetActive(isPressed);
    }

    private void OnPressFrame(GameObject go, bool isPressed)
    {
        Transform pTF = SystemBasis<UIFactory>.Instance.Floattip.transform;
        if (isPressed)
        {
            pTF.Find("LB_Title").GetComponent<UILabel>().text = Util.GetLanguageStr(frameInfo.name_id);
            pTF.Find("LB_Des").GetComponent<UILabel>().text = Util.GetLanguageStr(frameInfo.des_id);
        }
        pTF.position = UICamera.lastWorldPosition;
        pTF.localPosition += Vector3.up * 50;
        pTF.gameObject.SetActive(isPressed);
    }
}
