/*
 * A panel with two tabs, each paired with a background that holds a Buy child. OnPanelOpen wires
 * the tab and Buy clicks, and OnShow resets the selection and shows tab 1. OnClickTab is the
 * single path that sets currentSelectID, toggles the backgrounds and writes tLabel from
 * PlayerData.Instance.VipRest. RefreshCard replays it for the current tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Card : UIBasicPanel
{
    #region Variables

    private int currentSelectID;
    public Transform tTab1;
    public Transform tTab2;
    public Transform tBg1;
    public Transform tBg2;
    public Transform tLabel;

    // ZH : ID 为1是月卡，ID为2是周卡;
    #endregion

    #region LifeCycle Methods
    public UI_Card()
    {
        _resID = EUIResID.UIID_Card;
    }
    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);

        UIEventListener.Get(tTab1.gameObject).onClick = OnClickTab;
        UIEventListener.Get(tTab2.gameObject).onClick = OnClickTab;
        UIEventListener.Get(tBg1.Find("Buy").gameObject).onClick = OnClickBuy;
        UIEventListener.Get(tBg2.Find("Buy").gameObject).onClick = OnClickBuy;
    }
    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }
    public override void OnShow()
    {
        base.OnShow();
        // Zeroed here and immediately set to 1 by the OnClickTab call below.
        currentSelectID = 0;
        OnClickTab(tTab1.gameObject);
    }
    #endregion



    private void OnClickTab(GameObject go)
    {
        // Any object other than tTab2, including tTab1, selects tab 1.
        int t = 1;
        if (go == tTab2.gameObject)
        {
            t = 2;
        }

        currentSelectID = t;
        tBg2.gameObject.SetActive(t == 2);
        tBg1.gameObject.SetActive(t == 1);

        if (t == 1)
        {
            string str = Util.GetLanguageStr(10155);
            // Tab 1 reads both counters: with VipRest[0]=5 and VipRest[1]=3, text 10156 is
            // formatted with 5; with VipRest[1]=0, text 10157 is formatted with 5; with
            // VipRest[0]=0, the plain 10155 text stays.
            if (PlayerData.Instance.VipRest[0] > 0)
            {
                if (PlayerData.Instance.VipRest[1] > 0)
                {
                    str = string.Format(Util.GetLanguageStr(10156), PlayerData.Instance.VipRest[0]);
                }
                else
                {
                    str = string.Format(Util.GetLanguageStr(10157), PlayerData.Instance.VipRest[0]);
                }
            }
            tLabel.GetComponent<UILabel>().text = str;
        }
        else
        {
            string str = Util.GetLanguageStr(10155);
            // Tab 2 reads only VipRest[1]; for example, 4 formats text 10157 with 4.
            if (PlayerData.Instance.VipRest[1] > 0)
            {
                str = string.Format(Util.GetLanguageStr(10157), PlayerData.Instance.VipRest[1]);
            }
            tLabel.GetComponent<UILabel>().text = str;
        }

    }



    private void RefreshCard(EventParam p)
    {
        // Any value other than 1, including the 0 set before the first tab click, re-shows tab 2.
        if (currentSelectID == 1)
            OnClickTab(tTab1.gameObject);
        else
            OnClickTab(tTab2.gameObject);
    }

    private void OnClickBuy(GameObject go)
    {


    }


}
#region 打开宝箱表现


/// <summary>
/// The dictionaries start empty, so a reader sees no null unless a caller assigns one.
/// </summary>
public class OpenUIChestGetParam : UIPanelOpenParamter
{
    /// <summary>
    /// 宝箱动物
    /// </summary>
    public Dictionary<int, int> animalDic = new Dictionary<int, int>();

    public int money;

    public bool is6Times;
    public Dictionary<int, int> boardDic = new Dictionary<int, int>();
    public Dictionary<int, int> animalPeiceDic = new Dictionary<int, int>();
}
#endregion
