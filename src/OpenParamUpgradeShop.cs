/*
 * Screen-opening parameter that carries a shop item type and an item id.
 */
using UnityEngine;

public class OpenParamUpgradeShop : UIPanelOpenParamter
{
    public EShopItemType type;
    public int item_id;
}
