/*
 * Screen-opening parameter that carries a BeReplacedType and an item id.
 */
using UnityEngine;

public class OpenParamShop : UIPanelOpenParamter
{
    public BeReplacedType type;
    public int item_id;
}
