/*
 * Screen-opening parameter that carries one float value, named tag.
 */
using UnityEngine;

public class OpenUIShopNewParam : UIPanelOpenParamter
{
    public float tag;
}
