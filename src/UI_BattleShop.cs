/*
 * Defines a battle-shop rest-change event payload, a panel bound to its UI resource id, and an ads
 * flag for opening.
 */
using UnityEngine;

public class Event_BattleShopRestChanged : EventParam
{
    public int rest;
    public int id;
    public int type;
}

public class UI_BattleShop : UIBasicPanel
{
    public UI_BattleShop()
    {
        _resID = EUIResID.UIID_BattleShop;
    }
}

public class OpenUIBellaParamter : UIPanelOpenParamter
{
    public bool bOpenAds;
}
